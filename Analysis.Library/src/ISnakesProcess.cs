/*
 * Contract for a Snakes process object: it receives an ISnakes and slice images, exposes its
 * weights, progress counters and results, and reports through events while its bool-returning
 * steps run.
 */
using System.Windows.Forms;
using System.Drawing;

namespace Analysis.Library {
	/// <summary>
	/// Snakesインタフェース
	/// </summary>
	public interface ISnakesProcess {
		#region プロパティ
		BodyParts BodyPart { get; }

		MRISequences MRISequence { get; }

		ContrastAgents ContrastAgent { get; }
		
		/// <summary>
		/// Write-only; the interface gives no way to read the chosen ratio type back.
		/// </summary>
		SnakesRatioTypes RatioType { set; }

		float Tension{get;set;}

		float Repulsion{get;set;}

		float Ratio{get;set;}

		Point[] Trackpoints{get;}
		
		D2ImageData NextSlice{get;set;}
		
		D2ImageData PrevSlice{get;set;}

		D2ImageData CurrentSlice{get;set;}

		D2MaskData SliceMask{get;set;}

		D2ImageData ContourData{get;}
		
		PointF[] LatticePoint{get;set;}
		
		Point CenterOfMass{get;set;}
		
		int Transition{get;}
		
		int Count{get;}
		
		int MaxTransition{get;}
		
		int MaxCount{get;}

		bool Error{get;}
		#endregion

		#region set専用プロパティ
		ISnakes Snakes{set;}
		#endregion

		#region イベント
		/// <summary>
		/// Progress is passed as a single int through the SetInt32 delegate.
		/// </summary>
		event SetInt32 OnUpdateProgressEvent;
		
		event MethodInvoker OnCompletedEvent;

		event MethodInvoker OnChanegeExtractedMaskEvent;

		event MethodInvoker OnRecursionEvent;

		event MethodInvoker OnTempEvent;
		#endregion

		bool Initialize();

		bool ReInitialize();

		bool Execute();

		bool BackgroundMaker();
	}//Snakesインタフェース
}//分析ロジックライブラリ
