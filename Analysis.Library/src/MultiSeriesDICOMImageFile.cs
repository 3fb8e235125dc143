/*
 * Loads one DICOM series from the folder of the given file on a background thread, while a modal
 * progress dialog blocks the caller. Read hooks initialize, execute, finalize and a periodic timer
 * callback into a DelegateTimerEventThread, starts it, and waits in ShowDialog. execute reads the
 * Series Instance UID of every file in the folder and groups the paths by UID. It then reads the
 * first group with more than one file into a DICOMImageFile, setting baseData and readFlag on
 * success. The worker and the timer share the progress fields and push progress to the dialog
 * through Invoke, and finalize sets closing and ends the dialog.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using System.IO;

using SurgicalSystem;

namespace Analysis.Library
{
    /// <summary>
    /// MultiSeriesDICOMImageFile の概要の説明です。
    /// </summary>
    public class MultiSeriesDICOMImageFile : ImageFile
    {
        /// <summary>
        /// Image readers built by execute, one per loaded series. The field is set back to null
        /// after a successful read, so DicomImageFiles then returns null.
        /// </summary>
        private DICOMImageFile[] dicomImageFiles;
        /// <summary>
        /// Holds one DICOMInformationList after a successful read, taken from the series that was
        /// loaded, and stays null otherwise.
        /// </summary>
        private DICOMInformationList[] dicomInformations;

        private DelegateTimerEventThread thread;
        /// <summary>
        /// Value shown in the dialog: 0 to 20 while the folder is scanned, then 20 to 100 while the
        /// series is read.
        /// </summary>
        private int progressValue;
        /// <summary>
        /// Result of Read; set true only at the end of execute, once a series has been read and
        /// baseData assigned.
        /// </summary>
        private bool readFlag;
        /// <summary>
        /// Set by finalize before it closes the dialog and cleared by Read; volatile because the
        /// timer reads it on another thread.
        /// </summary>
        private volatile bool closing;

        /// <summary>
        /// Number of files in the loaded series, which is the denominator of the second progress
        /// phase.
        /// </summary>
        private int totalProgressCount;
        /// <summary>
        /// Files already finished in earlier series. initialize resets it, and execute sets it only
        /// after each Read returns.
        /// </summary>
        private int processCount;

        /// <summary>
        /// Index into dicomImageFiles of the series being read, which the timer uses to ask for
        /// that reader's Progress.
        /// </summary>
        private int procesNo;
        /// <summary>
        /// True only while a series is being read. It tells the timer to derive progressValue from
        /// the reader instead of keeping the scan value.
        /// </summary>
        private bool processFlag;

        private ProgressMessageDialogForm progressForm;

        public MultiSeriesDICOMImageFile(string filepath) : base(filepath, FileInformation.FileTypes.DICOM)
        {
            // The dialog is made once per instance and reused by every Read.
            progressForm = new ProgressMessageDialogForm();
            progressForm.Size = new Size(360, 180);
            progressForm.Title = "DICOM読込み処理中";
            progressForm.Message = "DICOMファイルから画像データを取得しています。";
            progressForm.IconImage = MyImages.ProcessingImage;
        }

        public DICOMImageFile[] DicomImageFiles
        {
            get { return dicomImageFiles; }
        }

        public DICOMInformationList[] DicomInformations
        {
            get { return dicomInformations; }
        }

        /// <summary>
        /// Same as DicomInformations[index]; it throws when no read has succeeded, because the
        /// array is then null.
        /// </summary>
        public DICOMInformationList this[int index]
        {
            get { return dicomInformations[index]; }
        }

        public override bool Read()
        {
            // Each call creates a fresh thread, so the flags below are reset before it starts.
            thread = new DelegateTimerEventThread(50);

            thread.Name = "マルチシリーズDICOM画像読込み";

            thread.ThreadInitialize = new MethodInvoker(this.initialize);
            thread.ThreadExecute = new MethodInvoker(this.execute);
            thread.FinalizeEvent = new MethodInvoker(this.finalize);
            thread.TimerEvent = new MethodInvoker(this.timer);

            readFlag = false;
            closing = false;

            // The dialog's window is made here, on this thread, so that the ticks, which come on
            // pool threads, always reach it through Invoke and never touch it while ShowDialog
            // makes it.
            IntPtr handle = progressForm.Handle;

            thread.Run();

            // The dialog is closed by finalizeProcess when the thread ends. A Cancel result aborts
            // the thread, and readFlag then keeps whatever value the thread had reached.
            DialogResult dr = progressForm.ShowDialog();

            if (dr == DialogResult.Cancel)
            {
                if (thread != null)
                {
                    thread.Abort();

                    thread = null;

                    progressForm.Hide();
                }
            }

            // Stays false when the folder has no files, no file yields a UID, no series has two or
            // more files, or the series fails to load.
            return readFlag;
        }

        /// <summary>
        /// Set as ThreadInitialize. It resets all shared progress state so a repeated Read starts
        /// from zero, then shows 0 in the dialog, through Invoke when called off the dialog's
        /// thread.
        /// </summary>
        private void initialize()
        {
            progressValue = 0;

            totalProgressCount = 0;
            processCount = 0;

            procesNo = 0;
            processFlag = false;

            if (progressForm.InvokeRequired == true)
            {
                progressForm.Invoke(new MethodInvoker(this.progressProcess));
            }
            else
            {
                progressProcess();
            }
        }

        private void execute()
        {
            DICOMFile dicomFile;

            #region DICOMファイル検索

            // Every file in the folder of the opened file is a candidate, whatever its name or
            // extension. An empty folder ends execute with readFlag false.
            string[] dicomPaths = Directory.GetFiles(Information.DirectoryName);

            if (dicomPaths.Length == 0)
            {
                return;
            }

            #endregion

            #region SeriesInstanceUIDにより同一シリーズを検索

            string[] series = new string[dicomPaths.Length];

            // vc is the conversion passed to each DICOMFile below, and Elements[0] of the result
            // is taken as the file's series UID.
            DICOMValueConversion vc = new DICOMSeriesInstanceUIDConversion();

            DICOMValueConversion sc = new DICOMStudyDateConversion();     //　Debug 使われていない。
            DICOMValueConversion cc = new DICOMContentDateConversion();    //　Debug 使われていない。

            DICOMValueConversion sc2 = new DICOMStudyTimeConversion();    //　Debug 使われていない。
            DICOMValueConversion cc2 = new DICOMContentTimeConversion();   //　Debug 使われていない。

            DICOMValueConversion mc = new DICOMModalityConversion();      //　Debug 使われていない。

            DICOMValueConversion ic = new DICOMManufacturerConversion();  //　Debug 使われていない。

            DICOMValueConversion pc = new DICOMPatientNameConversion();   //　Debug 使われていない。
            DICOMValueConversion ic2 = new DICOMPatientIDConversion();     //　Debug 使われていない。
            DICOMValueConversion sc3 = new DICOMPatientBirthDateConversion(); //　Debug 使われていない。

            DICOMValueConversion sc4 = new DICOMPatientSexConversion();   //　Debug 使われていない。
            DICOMValueConversion ac = new DICOMPatientAgeConversion();    //　Debug 使われていない。

            DICOMValueConversion bc = new DICOMBodyPartExaminedConversion();   //　Debug 使われていない。 

            DICOMValueConversion sc5 = new DICOMScanningSequenceConversion();  //　Debug 使われていない。 

            DICOMValueConversion tc = new DICOMSliceThicknessConversion();  //　Debug 使われていない。 
            DICOMValueConversion sc6 = new DICOMSpacingBetweenSlicesConversion();  //　Debug 使われていない。 
            DICOMValueConversion rc = new DICOMReconstructionDiameterConversion(); //　Debug 使われていない。 

            DICOMValueConversion sc7 = new DICOMSeriesNumberConversion();  //　Debug 使われていない。 
            DICOMValueConversion ac2 = new DICOMAcquisitionNumberConversion(); //　Debug 使われていない。 
            DICOMValueConversion ic3 = new DICOMInstanceNumberConversion(); //　Debug 使われていない。 

            DICOMValueConversion pc2 = new DICOMImagePositionConversion();     //　Debug 使われていない。 
            DICOMValueConversion oc = new DICOMImageOrientationConversion();   //　Debug 使われていない。 

            DICOMValueConversion rc2 = new DICOMRowsConversion();   //　Debug 使われていない。 
            DICOMValueConversion cc3 = new DICOMColumnsConversion();  //　Debug 使われていない。 

            DICOMValueConversion ps = new DICOMPixelSpacingConversion();   //　Debug 使われていない。 
            DICOMValueConversion pd = new DICOMPixelDataConversion();     //　Debug 使われていない。

            for (int i = 0; i < dicomPaths.Length; i++)
            {
                // An empty string marks a file that could not be read or gave no element, and such
                // files join no series.
                series[i] = "";

                dicomFile = new DICOMFile(dicomPaths[i], new DICOMValueConversion[] { vc });

                bool flag = dicomFile.Read();

                // The scan phase covers 0 to 20: with 10 files, i = 5 gives 5 / 10 * 20 = 10. The
                // value is computed before the result is checked, so unreadable files still
                // advance it.
                progressValue = (int)ArithmeticConstant.RoundOff((float)i / dicomPaths.Length * 20);

                if (flag == true)
                {
                    if (dicomFile.Elements.Length != 0)
                    {
                        series[i] = (string)dicomFile.Elements[0].Value;
                    }

                    dicomFile.Initialize();
                }
            }

            #endregion

            #region 同一シリーズ一覧作成

            // Distinct UIDs in the order first met in dicomPaths; Contains compares the strings by
            // value.
            ArrayList types = new ArrayList();

            for (int i = 0; i < series.Length; i++)
            {
                if (series[i] == "")
                {
                    continue;
                }

                if (types.Contains(series[i]) == false)
                {
                    types.Add(series[i]);
                }
            }

            if (types.Count == 0)
            {
                return;
            }

            #endregion

            #region 同一シリーズファイル一覧作成

            // One path list per UID, kept only when it has at least two files, so a single-file
            // series is dropped. For example, UIDs A, B, A, C leave only group A, with two paths.
            ArrayList list = new ArrayList();
            ArrayList line;

            for (int i = 0; i < types.Count; i++)
            {
                line = new ArrayList();

                for (int j = 0; j < series.Length; j++)
                {
                    if ((string)types[i] == series[j])
                    {
                        line.Add(dicomPaths[j]);
                    }
                }

                if (line.Count > 1)
                {
                    list.Add(line);
                }
            }

            if (list.Count == 0)
            {
                return;
            }

            #endregion

            // Only list[0] is loaded: the group of the first qualifying UID met in the folder
            // listing, even when several series qualify.
            dicomImageFiles = new DICOMImageFile[1];

            for (int i = 0; i < 1; i++)
            {
                string[] array = (string[])((ArrayList)list[i]).ToArray(typeof(string));

                totalProgressCount += array.Length;

                dicomImageFiles[i] = new DICOMImageFile(array);
            }

            // Set after the reader exists and totalProgressCount is known, so the timer's
            // second-phase computation has both values.
            processFlag = true;

            for (int i = 0; i < dicomImageFiles.Length; i++)
            {
                procesNo = i;

                bool flag = dicomImageFiles[i].Read();

                // Recomputed after each Read; for i = 0 it becomes the file count of list[0].
                processCount = 0;

                for (int j = 0; j <= i; j++)
                {
                    processCount += ((ArrayList)list[i]).Count;
                }

                if (flag == true)
                {
                    baseData = dicomImageFiles[i].ImageBaseData;

                    // processFlag is cleared before dicomImageFiles is set to null, so a later
                    // tick skips the branch that indexes the array.
                    processFlag = false;

                    dicomInformations = new DICOMInformationList[dicomImageFiles.Length];

                    dicomInformations[0] = new DICOMInformationList(dicomImageFiles[i].DICOMInformation);

                    dicomImageFiles = null;

                    readFlag = true;

                    break;
                }
            }
        }

        private void timer()
        {
            // Mono's ShowDialog destroys the window when it returns, so a tick that comes after
            // finalize has closed the dialog has nothing to show.
            if (closing)
            {
                return;
            }

            if (processFlag)
            {
                // Example: a series of 40 files, with processCount 0 and reader Progress 20, gives
                // 20 + 20 / 40 * 80 = 60.
                int count = processCount + dicomImageFiles[procesNo].Progress;

                progressValue = 20 + (int)ArithmeticConstant.RoundOff((float)count / totalProgressCount * 80);
            }

            if (progressForm.InvokeRequired == true)
            {
                progressForm.Invoke(new MethodInvoker(this.progressProcess));
            }
            else
            {
                progressProcess();
            }
        }

        private void finalize()
        {
            // Set before the dialog is closed, so any tick that arrives afterwards returns early
            // in timer instead of updating the form.
            closing = true;

            if (progressForm.InvokeRequired == true)
            {
                progressForm.Invoke(new MethodInvoker(this.finalizeProcess));
            }
            else
            {
                finalizeProcess();
            }
        }

        private void progressProcess()
        {
            // Runs on the dialog's thread. Refresh repaints at once while that thread sits in
            // ShowDialog's loop.
            progressForm.Progress = progressValue;
            progressForm.Refresh();
        }

        private void finalizeProcess()
        {
            // A result closes the modal dialog and gives back the windows it disabled; Mono's
            // ShowDialog, ended by Hide alone, leaves the main window disabled.
            progressForm.DialogResult = DialogResult.OK;
        }
    }
}
