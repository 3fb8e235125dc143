/*
 * Builds synthetic edge test images and writes edge-detector results for them to text files.
 * CreatePeakEdge paints a band of value 1000 on a zero background along a line through a given
 * point at angle phi. MakeGrid paints dotted direction lines through a point. The Output methods
 * sweep the edge angle, and for ramp and peak edges a width parameter sigma as well. For each case
 * they regenerate one shared image buffer, run the Sobel, Deriche and Lanser routines on it, and
 * write a window of the results both to per-method .dat files and to one combined log.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Drawing;
using SurgicalSystem;
namespace  Analysis.Library
{
	public partial class DataAnalysisLibrary
	{
		//******************************画峰值边缘
		public static void CreatePeakEdge(D2ImageData data, int x, int y, float phi, int sigma)
		{
			// A negative sigma returns before touching data, so the buffer keeps its old contents.
			// A sigma of 0 still runs and marks only pixels whose distance to the line is exactly
			// zero.
			if (sigma < 0)
				return;
			// Pixels are addressed as i+j*nx, so i runs along the width (column) and j along the
			// height (row).
			int nx=data.DataSize.Width, ny=data.DataSize.Height;

			//**************计算phi到-180～180°的角度
			if (phi>180f)
				phi-=(int)((phi+180f)/360f)*360;
			else if (phi<-180f)
				phi-=(int)((phi-180f)/360f)*360;
			// By here phi has been folded toward -180..180. For 200, (int)(380/360)=1, so phi
			// becomes -160. For -200, (int)(-380/360)=-1, so phi becomes 160.
			float k, d, r;
			// Every pixel is written with one of these two values, so nothing from an earlier
			// image survives a call that passes the sigma check.
			short height=1000, low=0;	
			//********当为ψ判据
			if (phi<=45f && phi>=-45f)
			{
				// For |phi|<=45 the line through (x,y) is taken as j-y=(i-x)*tan(phi). Its slope
				// is at most 1 in magnitude, so k stays bounded.
				r=(float)(phi*Math.PI/180);
				k=(float)Math.Tan(r);
				for (int i=0; i<nx; i++)
				{
					for (int j=0; j<ny; j++)
					{
						// Perpendicular distance from (i,j) to the line. For phi=0, k=0 and
						// d=|j-y|, so rows y-sigma..y+sigma become 1000: a horizontal band
						// 2*sigma+1 rows high.
						d = Math.Abs(j-y-(i-x)*k)/(float)Math.Sqrt(1d+k*k);
						if (d <= sigma)
							data[i+j*nx]=height;
						else data[i+j*nx]=low;
					}
				}
				return;
			}
			//*********当为φ判据
			else if ((phi<=180f && phi>=135f) ||(phi<=-135f && phi>=-180f))
			{
				// An angle near ±180 describes the same line as the angle 180 degrees away.
				// Shifting folds r into -45..45, for example 150 becomes -30 and -150 becomes 30,
				// so the same row-based distance applies.
				if (phi<=180f && phi>=135f)
					r=(float)((phi-180f)*Math.PI/180);
				else r=(float)((phi+180f)*Math.PI/180);
				k=(float)Math.Tan(r);
				for (int i=0; i<nx; i++)
				{
					for (int j=0; j<ny; j++)
					{
						d = Math.Abs(j-y-(i-x)*k)/(float)Math.Sqrt(1d+k*k);
						if (d <= sigma)
							data[i+j*nx]=height;
						else data[i+j*nx]=low;
					}
				}
				return;
			}
			//*********当为θ判据
			else if (phi < 135f && phi > 45f)
			{
				// For 45<phi<135, tan(phi) would grow without bound near 90. The line is therefore
				// written as i-x=(j-y)*tan(90-phi), which keeps r inside (-45,45).
				r=(float)((-phi+90f)*Math.PI/180);
				k=(float)Math.Tan(r);
				for (int i=0; i<nx; i++)
				{
					for (int j=0; j<ny; j++)
					{
						// The roles of i and j are swapped here. For phi=90, k=0 and d=|i-x|,
						// which gives a vertical band 2*sigma+1 columns wide.
						d = Math.Abs(i-x-(j-y)*k)/(float)Math.Sqrt(1d+k*k);
						if (d <= sigma)
							data[i+j*nx]=height;
						else data[i+j*nx]=low;
					}
				}
				return;
			}
			//*********当为μ判据
			r=(float)((-phi-90f)*Math.PI/180);
			// The remaining case is -135<phi<-45. Here r=-phi-90 also lands in (-45,45): -60 gives
			// -30, and -90 gives 0, a vertical band again.
			k=(float)Math.Tan(r);
			for (int i=0; i<nx; i++)
			{
				for (int j=0; j<ny; j++)
				{
					d = Math.Abs(i-x-(j-y)*k)/(float)Math.Sqrt(1d+k*k);
					if (d <= sigma)
						data[i+j*nx]=height;
					else data[i+j*nx]=low;
				}
			}
		}
		//******************************画方向算子及交点
		public static void MakeGrid(D2ImageData data, int x, int y)
		{
			// Every pixel is set. Pixels on the vertical, horizontal and both diagonal lines
			// through (x,y) whose offsets from (x,y) are both multiples of 3 become 1000, and all
			// others become 0, so each line is dotted every third pixel.
			int nx =data.DataSize.Width, ny=data.DataSize.Height;

			for (int i=0; i<nx; i++)
			{
				for (int j=0; j<ny; j++)
				{
					if ((i == x) || (j == y) || ((i-x) == (j-y)) || ((i-x) == -(j-y)))
					{
						// C# % keeps the sign of the dividend: -3%3 is 0 and -4%3 is -1. The test
						// therefore gives the same dot pattern on both sides of the centre.
						if (((i-x)%3==0) && ((j-y)%3==0))
							data[i+j*nx]=1000;
						else data[i+j*nx]=0;
					}
					else data[i+j*nx]=0;
				}
			}
			// The centre is written only when it lies inside the image. An outside (x,y) still
			// produces whatever parts of the lines cross the image.
			if (x>=0 && x<nx && y>=0 && y<ny)
				data[x+y*nx]=1000;
		}
		/// <summary>
		/// Same pattern as the overload above, for a float image. The two must be changed together
		/// to keep their output identical.
		/// </summary>
		public static void MakeGrid(D2ImageDataF data, int x, int y)
		{
			int nx =data.DataSize.Width, ny=data.DataSize.Height;

			for (int i=0; i<nx; i++)
			{
				for (int j=0; j<ny; j++)
				{
					if ((i == x) || (j == y) || ((i-x) == (j-y)) || ((i-x) == -(j-y)))
					{
						if (((i-x)%3==0) && ((j-y)%3==0))
							data[i+j*nx]=1000;
						else data[i+j*nx]=0;
					}
					else data[i+j*nx]=0;
				}
			}
			if (x>=0 && x<nx && y>=0 && y<ny)
				data[x+y*nx]=1000;
		}
		//*************************输出计算所得边缘像素点的梯度值及向量角
		//****************阶跃边缘
		public static void OutputStepEdgeResult(float gamma, float omega, string folderName)
		{
			// Sobel strengths are divided by 4 before writing. Deriche and Lanser values are
			// written as returned.
			const float DIVIDE_VALUE=4f;
			// The written window covers indexes 101..139 in both directions (EP is exclusive),
			// 39×39 points. XCOOR=YCOOR=(140+101-1)/2=120 puts the edge centre inside that window.
			const int SP=101, EP=140;
			const int XCOOR=(EP+SP-1)/2, YCOOR=(EP+SP-1)/2;
			// Paths use backslash separators. The folder is created if missing, and files are
			// opened with FileMode.Create, so a rerun overwrites earlier output.
			folderName+="\\Step_Edge\\Strength3D";
			if (!Directory.Exists(folderName))
			{
				Directory.CreateDirectory(folderName);
			}

			//****************创建Evaluate的输出文件
			FileStream fileStream=new FileStream(folderName+"\\Zdata.txt", FileMode.Create);
			StreamWriter streamWriter=new StreamWriter(fileStream);
			// One MAX_DENSITY-square buffer is reused for every angle. The window indexes require
			// its width and height to exceed 139.
			D2ImageData imageData=new D2ImageData(new Size(MAX_DENSITY, MAX_DENSITY));
			D2ImageDataF edgeMap;
			string str;
			// Ten angles, 0..45 in steps of 5.
			for (int phi=0; phi<=45; phi+=5)
			{
				const int fileSize=4;
				string[] fileNames=new string[fileSize]{"\\AEdgeStep", "\\Sobel", "\\Deriche", "\\Lanser"};
				// "5.dat" has length 5 and becomes "05.dat", while "10.dat" stays as is, so file
				// names sort by angle.
				string endName=phi.ToString()+".dat";
				if (endName.Length == 5)
					endName="0"+endName;
				for (int i=0; i<fileSize; i++)
					fileNames[i]=folderName+fileNames[i]+endName;
				// Each angle gets four files: generated image, Sobel, Deriche and Lanser. Each is
				// closed after its block, while Zdata.txt stays open for the whole sweep and
				// collects everything under "phi =" headers.
				FileStream[] fsImage=new FileStream[fileSize]{new FileStream(fileNames[0], FileMode.Create), 
																new FileStream(fileNames[1], FileMode.Create), 
																new FileStream(fileNames[2], FileMode.Create), 
																new FileStream(fileNames[3], FileMode.Create)};
				StreamWriter[] swImage=new StreamWriter[fileSize]{new StreamWriter(fsImage[0]), 
																	new StreamWriter(fsImage[1]), 
																	new StreamWriter(fsImage[2]), 
																	new StreamWriter(fsImage[3])};
				CreateStepEdge(imageData, XCOOR, YCOOR, phi);
				streamWriter.WriteLine("*************************************************");
				streamWriter.WriteLine("phi = "+phi);
				streamWriter.WriteLine("Image data");
				// Each line holds i, j and the value. A blank line follows each i, so each output
				// forms 39 blocks of 39 lines.
				for (int i=SP; i<EP; i++)
				{
					for (int j=SP; j<EP; j++)
					{
						str=i+"\t"+j+"\t"+imageData[i+j*imageData.DataSize.Width];
						swImage[0].WriteLine(str);
						streamWriter.WriteLine(str);
					}
					swImage[0].WriteLine("");
					streamWriter.WriteLine("");
				}
				swImage[0].Flush();
				swImage[0].Close();
				streamWriter.Write("\n\n\n\n\n");

				// edgeMap is an out argument that each routine replaces, so every block reads the
				// map from the call just before it.
				CalculateEdgeStrengthSobel(imageData, out edgeMap);
				streamWriter.WriteLine("Sobel's Result");
				for (int i=SP; i<EP; i++)
				{
					for (int j=SP; j<EP; j++)
					{
						str=i+"\t"+j+"\t"+(edgeMap[i+j*edgeMap.DataSize.Width]/DIVIDE_VALUE);
						swImage[1].WriteLine(str);
						streamWriter.WriteLine(str);
					}
					swImage[1].WriteLine("");
					streamWriter.WriteLine("");
				}
				swImage[1].Flush();
				swImage[1].Close();
				streamWriter.WriteLine("\n\n\n\n\n");

				CalculateEdgeStrengthDeriche(imageData, out edgeMap, gamma, omega);
				streamWriter.WriteLine("Deriche's Result");
				for (int i=SP; i<EP; i++)
				{
					for (int j=SP; j<EP; j++)
					{
						str=i+"\t"+j+"\t"+edgeMap[i+j*edgeMap.DataSize.Width];
						swImage[2].WriteLine(str);
						streamWriter.WriteLine(str);
					}
					swImage[2].WriteLine("");
					streamWriter.WriteLine("");
				}
				swImage[2].Flush();
				swImage[2].Close();
				streamWriter.WriteLine("\n\n\n\n\n");

				CalculateEdgeStrengthLanser(imageData, out edgeMap, gamma, omega);
				streamWriter.WriteLine("Lanser's Result");
				for (int i=SP; i<EP; i++)
				{
					for (int j=SP; j<EP; j++)
					{
						str=i+"\t"+j+"\t"+edgeMap[i+j*edgeMap.DataSize.Width];
						swImage[3].WriteLine(str);
						streamWriter.WriteLine(str);
					}
					swImage[3].WriteLine("");
					streamWriter.WriteLine("");
				}
				swImage[3].Flush();
				swImage[3].Close();
				streamWriter.Write("\n\n\n\n\n");
			}
			// The combined log is flushed and closed only after all angles are written.
			streamWriter.Flush();
			streamWriter.Close();
		}
		//*********************坡边缘
		public static void OutputRampEdgeResult(float gamma, float omega, string folderName)
		{
			// Same window, centre and Sobel scaling as the step-edge output.
			const float DIVIDE_VALUE=4f;
			const int SP=101, EP=140;
			const int XCOOR=(EP+SP-1)/2, YCOOR=(EP+SP-1)/2;

			//****************创建Evaluate的输出文件
			D2ImageData imageData=new D2ImageData(new Size(MAX_DENSITY, MAX_DENSITY));
			D2ImageDataF edgeMap;
			string str;
			string localFolder;
			// Ten sigma values. Each gets its own folder, sigma01..sigma09 then sigma10, because
			// single digits are padded with a zero.
			for (int sigma=1; sigma<=10; sigma++)
			{
				localFolder=folderName+"\\Ramp_Edge\\Strength3D\\sigma";
				if (sigma.ToString().Length == 1)
					localFolder+="0";
				localFolder+=sigma.ToString();
				if (!Directory.Exists(localFolder))
				{
					Directory.CreateDirectory(localFolder);
				}
				// Here the combined log belongs to one sigma: it is opened inside the loop and
				// closed at the end of that sigma's angle sweep.
				FileStream fileStream=new FileStream(localFolder+"\\Zdata.txt", FileMode.Create);
				StreamWriter streamWriter=new StreamWriter(fileStream);
				for (int phi=0; phi<=45; phi+=5)
				{
					const int fileSize=4;
					string[] fileNames=new string[fileSize]{"\\AEdgeRamp", "\\Sobel", "\\Deriche", "\\Lanser"};
					string endName=phi.ToString()+".dat";
					if (endName.Length == 5)
						endName="0"+endName;
					for (int i=0; i<fileSize; i++)
					{
						fileNames[i]=localFolder+fileNames[i]+endName;
					}
					FileStream[] fsImage=new FileStream[fileSize]{new FileStream(fileNames[0], FileMode.Create), 
																	new FileStream(fileNames[1], FileMode.Create), 
																	new FileStream(fileNames[2], FileMode.Create), 
																	new FileStream(fileNames[3], FileMode.Create)};
					StreamWriter[] swImage=new StreamWriter[fileSize]{new StreamWriter(fsImage[0]), 
																		new StreamWriter(fsImage[1]), 
																		new StreamWriter(fsImage[2]), 
																		new StreamWriter(fsImage[3])};
					// The ramp generator receives sigma as well as the angle, so each folder holds
					// one ramp parameter across ten angles.
					CreateRampEdge(imageData, XCOOR, YCOOR, phi, sigma);
					streamWriter.WriteLine("*************************************************");
					streamWriter.WriteLine("phi = "+phi);
					streamWriter.WriteLine("Image data");
					for (int i=SP; i<EP; i++)
					{
						for (int j=SP; j<EP; j++)
						{
							str=i+"\t"+j+"\t"+imageData[i+j*imageData.DataSize.Width];
							swImage[0].WriteLine(str);
							streamWriter.WriteLine(str);
						}
						swImage[0].WriteLine("");
						streamWriter.WriteLine("");
					}
					swImage[0].Flush();
					swImage[0].Close();
					streamWriter.Write("\n\n\n\n\n");

					CalculateEdgeStrengthSobel(imageData, out edgeMap);
					streamWriter.WriteLine("Sobel's Result");
					for (int i=SP; i<EP; i++)
					{
						for (int j=SP; j<EP; j++)
						{
							str=i+"\t"+j+"\t"+(edgeMap[i+j*edgeMap.DataSize.Width]/DIVIDE_VALUE);
							swImage[1].WriteLine(str);
							streamWriter.WriteLine(str);
						}
						swImage[1].WriteLine("");
						streamWriter.WriteLine("");
					}
					swImage[1].Flush();
					swImage[1].Close();
					streamWriter.WriteLine("\n\n\n\n\n");

					CalculateEdgeStrengthDeriche(imageData, out edgeMap, gamma, omega);
					streamWriter.WriteLine("Deriche's Result");
					for (int i=SP; i<EP; i++)
					{
						for (int j=SP; j<EP; j++)
						{
							str=i+"\t"+j+"\t"+edgeMap[i+j*edgeMap.DataSize.Width];
							swImage[2].WriteLine(str);
							streamWriter.WriteLine(str);
						}
						swImage[2].WriteLine("");
						streamWriter.WriteLine("");
					}
					swImage[2].Flush();
					swImage[2].Close();
					streamWriter.WriteLine("\n\n\n\n\n");

					CalculateEdgeStrengthLanser(imageData, out edgeMap, gamma, omega);
					streamWriter.WriteLine("Lanser's Result");
					for (int i=SP; i<EP; i++)
					{
						for (int j=SP; j<EP; j++)
						{
							str=i+"\t"+j+"\t"+edgeMap[i+j*edgeMap.DataSize.Width];
							swImage[3].WriteLine(str);
							streamWriter.WriteLine(str);
						}
						swImage[3].WriteLine("");
						streamWriter.WriteLine("");
					}
					swImage[3].Flush();
					swImage[3].Close();
					streamWriter.Write("\n\n\n\n\n");
				}
				streamWriter.Flush();
				streamWriter.Close();
			}
		}
		//******************************峰值边缘
		public static void OutputPeakEdgeResult(float gamma, float omega, string folderName)
		{
			// Same window, centre and Sobel scaling as the other result outputs.
			const float DIVIDE_VALUE=4f;
			const int SP=101, EP=140;
			const int XCOOR=(EP+SP-1)/2, YCOOR=(EP+SP-1)/2;

			//****************创建Evaluate的输出文件
			D2ImageData imageData=new D2ImageData(new Size(MAX_DENSITY, MAX_DENSITY));
			D2ImageDataF edgeMap;
			string str;
			string localFolder;
			// Folder layout and per-sigma Zdata.txt handling match the ramp output, under
			// Peak_Edge.
			for (int sigma=1; sigma<=10; sigma++)
			{
				localFolder=folderName+"\\Peak_Edge\\Strength3D\\sigma";
				if (sigma.ToString().Length == 1)
					localFolder+="0";
				localFolder+=sigma.ToString();
				if (!Directory.Exists(localFolder))
				{
					Directory.CreateDirectory(localFolder);
				}
				FileStream fileStream=new FileStream(localFolder+"\\Zdata.txt", FileMode.Create);
				StreamWriter streamWriter=new StreamWriter(fileStream);
				for (int phi=0; phi<=45; phi+=5)
				{
					int fileSize=4;
					string[] fileNames={"\\AEdgePeak", "\\Sobel", "\\Deriche", "\\Lanser"};
					string endName=phi.ToString()+".dat";
					if (endName.Length == 5)
						endName="0"+endName;
					for (int i=0; i<fileSize; i++)
					{
						fileNames[i]=localFolder+fileNames[i]+endName;
					}
					FileStream[] fsImage={ new FileStream(fileNames[0], FileMode.Create), 
											new FileStream(fileNames[1], FileMode.Create), 
											new FileStream(fileNames[2], FileMode.Create), 
											new FileStream(fileNames[3], FileMode.Create)};
					StreamWriter[] swImage={new StreamWriter(fsImage[0]), 
											new StreamWriter(fsImage[1]), 
											new StreamWriter(fsImage[2]), 
											new StreamWriter(fsImage[3])};
					// CreatePeakEdge rewrites the whole buffer. For phi=0 and sigma=3 with centre
					// 120, rows 117..123 become 1000 across the full width and everything else
					// becomes 0.
					CreatePeakEdge(imageData, XCOOR, YCOOR, phi, sigma);
					streamWriter.WriteLine("*************************************************");
					streamWriter.WriteLine("phi = "+phi);
					streamWriter.WriteLine("Image data");
					for (int i=SP; i<EP; i++)
					{
						for (int j=SP; j<EP; j++)
						{
							str=i+"\t"+j+"\t"+imageData[i+j*imageData.DataSize.Width];
							swImage[0].WriteLine(str);
							streamWriter.WriteLine(str);
						}
						swImage[0].WriteLine("");
						streamWriter.WriteLine("");
					}
					swImage[0].Flush();
					swImage[0].Close();
					streamWriter.Write("\n\n\n\n\n");

					CalculateEdgeStrengthSobel(imageData, out edgeMap);
					streamWriter.WriteLine("Sobel's Result");
					for (int i=SP; i<EP; i++)
					{
						for (int j=SP; j<EP; j++)
						{
							str=i+"\t"+j+"\t"+(edgeMap[i+j*edgeMap.DataSize.Width]/DIVIDE_VALUE);
							swImage[1].WriteLine(str);
							streamWriter.WriteLine(str);
						}
						swImage[1].WriteLine("");
						streamWriter.WriteLine("");
					}
					swImage[1].Flush();
					swImage[1].Close();
					streamWriter.WriteLine("\n\n\n\n\n");

					CalculateEdgeStrengthDeriche(imageData, out edgeMap, gamma, omega);
					streamWriter.WriteLine("Deriche's Result");
					for (int i=SP; i<EP; i++)
					{
						for (int j=SP; j<EP; j++)
						{
							str=i+"\t"+j+"\t"+edgeMap[i+j*edgeMap.DataSize.Width];
							swImage[2].WriteLine(str);
							streamWriter.WriteLine(str);
						}
						swImage[2].WriteLine("");
						streamWriter.WriteLine("");
					}
					swImage[2].Flush();
					swImage[2].Close();
					streamWriter.WriteLine("\n\n\n\n\n");

					CalculateEdgeStrengthLanser(imageData, out edgeMap, gamma, omega);
					streamWriter.WriteLine("Lanser's Result");
					for (int i=SP; i<EP; i++)
					{
						for (int j=SP; j<EP; j++)
						{
							str=i+"\t"+j+"\t"+edgeMap[i+j*edgeMap.DataSize.Width];
							swImage[3].WriteLine(str);
							streamWriter.WriteLine(str);
						}
						swImage[3].WriteLine("");
						streamWriter.WriteLine("");
					}
					swImage[3].Flush();
					swImage[3].Close();
					streamWriter.Write("\n\n\n\n\n");
				}
				streamWriter.Flush();
				streamWriter.Close();
			}
		}
		//*************************输出计算所得边缘像素点的误差
		//****************阶跃边缘
		public static void OutputStepEdgeError(float gamma, float omega, string folderName)
		{
			// Sobel strength and strength error are scaled by 4 as in the result outputs. Angle
			// values are not scaled.
			const float DIVIDE_VALUE=4f;
			const int fileSize=6;
			// Used as both the x and y coordinate of the edge centre.
			const int phiLength=128;
			// Folder is created if missing, and all seven files are recreated on each run.
			folderName+="\\Step_Edge\\ErrorEstimate";
			if (!Directory.Exists(folderName))
			{
				Directory.CreateDirectory(folderName);
			}

			//****************创建Evaluate的输出文件
			string[] fileNames={"\\SobelStrength.dat", 
								"\\SobelAngle.dat", 
								"\\DericheStrength.dat", 
								"\\DericheAngle.dat", 
								"\\LanserStrength.dat", 
								"\\LanserAngle.dat"};
			FileStream[] fsImage=new FileStream[fileSize];
			StreamWriter[] swImage=new StreamWriter[fileSize];
			for (int i=0; i<fileSize; i++)
			{
				fsImage[i]=new FileStream(folderName+fileNames[i], FileMode.Create);
				swImage[i]=new StreamWriter(fsImage[i]);
			}
			FileStream fileStream=new FileStream(folderName+"\\ZError_data.txt", FileMode.Create);
			StreamWriter streamWriter=new StreamWriter(fileStream);
			D2ImageData imageData=new D2ImageData(new Size(MAX_DENSITY, MAX_DENSITY));
			float strength, strError, angle, angError;
			// Arguments passed by ref must be definitely assigned, hence the zeroing. Each error
			// routine then overwrites all four values.
			strength=strError=angle=angError=0f;
			int phi;
			// k runs 0..18, so phi covers 0..90 in steps of 5: 19 angles, each adding one line to
			// every one of the six series files.
			for (int k=0; k<=18; k++)
			{
				phi=k*5;
				streamWriter.WriteLine("*************************************************");
				streamWriter.WriteLine("phi = "+phi);
				CreateStepEdge(imageData, phiLength, phiLength, phi);
				CalculateSobelError(imageData, phi, ref strength, ref strError, ref angle, ref angError);
				strength/=DIVIDE_VALUE;
				strError/=DIVIDE_VALUE;
				// Sobel points are written at phi-0.5, Deriche at phi and Lanser at phi+0.5, so
				// the three series for one angle sit half a degree apart. The combined log uses
				// plain phi.
				swImage[0].WriteLine(((float)(phi-0.5f))+"\t"+strength+"\t"+strError);
				swImage[1].WriteLine(((float)(phi-0.5f))+"\t"+angle+"\t"+angError);
				streamWriter.WriteLine("Sobel's Result");
				streamWriter.WriteLine("Strength\n"+phi+"\t"+strength+"\t"+strError);
				streamWriter.WriteLine("Angle\n"+phi+"\t"+angle+"\t"+angError+"\n");
				CalculateDericheError(imageData, phi, ref strength, ref strError, ref angle, ref angError, gamma, omega);
				swImage[2].WriteLine(phi+"\t"+strength+"\t"+strError);
				swImage[3].WriteLine(phi+"\t"+angle+"\t"+angError);
				streamWriter.WriteLine("Deriche's Result");
				streamWriter.WriteLine("Strength\n"+phi+"\t"+strength+"\t"+strError);
				streamWriter.WriteLine("Angle\n"+phi+"\t"+angle+"\t"+angError+"\n");
				CalculateLanserError(imageData, phi, ref strength, ref strError, ref angle, ref angError, gamma, omega);
				swImage[4].WriteLine(((float)(phi+0.5f))+"\t"+strength+"\t"+strError);
				swImage[5].WriteLine(((float)(phi+0.5f))+"\t"+angle+"\t"+angError);
				streamWriter.WriteLine("Lanser's Result");
				streamWriter.WriteLine("Strength\n"+phi+"\t"+strength+"\t"+strError);
				streamWriter.WriteLine("Angle\n"+phi+"\t"+angle+"\t"+angError+"\n");
				// A blank separator follows every angle except the last one (k=18).
				if (k != 18) 
					streamWriter.WriteLine("\n\n\n");
			}
			// The six series files stay open for the whole sweep and are flushed and closed only
			// here.
			for (int i=0; i<fileSize; i++)
			{
				swImage[i].Flush();
				swImage[i].Close();
			}
			streamWriter.Flush();
			streamWriter.Close();
		}
	}
}
