/*
 * Copies a STATCOM instrument's configuration between a settings collection and a serializable
 * record, in both directions, along with the main form's window location and size. The work is
 * done by the two constructors. The one taking the record by ref fills it from the settings. The
 * other pushes the record's values into the settings. When the restore is called off the form's
 * thread, it re-posts itself with BeginInvoke, so the form and settings change later, on the
 * form's thread.
 */
namespace RaltaLia.Instruments.LVStatCom
{
    using RaltaLia.LVDacEms.LVEmsCommon;
    using RaltaLia.Settings;
    using System.Drawing;
    using System.Windows.Forms;

    public class LVStatComHelper
    {
        #region Constructors
        /// <summary>
        /// Constructing the helper is enough to fill statComSerialize from the settings; the
        /// instance keeps no state of its own.
        /// </summary>
        public LVStatComHelper(ref LVStatComSerializable statComSerialize, LVStatComSettings settings)
        {
            AssignSettingsToValues(settings, ref statComSerialize);
        }
        /// <summary>
        /// Because AssignValuesToSettings may only queue its work through BeginInvoke, the settings
        /// may still hold their old values when this constructor returns.
        /// </summary>
        public LVStatComHelper(LVStatComSerializable statComDeserialize, LVStatComSettings settings)
        {
            AssignValuesToSettings(settings, statComDeserialize);
        }
        #endregion

        #region Methods
        /// <summary>
        /// Delegate with the exact signature of AssignValuesToSettings, so the method can queue
        /// itself on the form's thread.
        /// </summary>
        private delegate void MethodInvoker_AssignValuesToSettings(LVStatComSettings settings, LVStatComSerializable statComDeserialize);

        public void AssignValuesToSettings(
            LVStatComSettings settings, LVStatComSerializable statComDeserialize)
        {
            // On a worker thread the same call is posted to the form's thread and this pass
            // returns at once; the queued pass then sees InvokeRequired false and takes the else
            // branch.
            if (LVStatCom.GetApp().MainForm.InvokeRequired)
            {
                LVStatComModuleForm form = (LVStatComModuleForm)LVStatCom.GetApp().MainForm;
                MethodInvoker_AssignValuesToSettings method = new MethodInvoker_AssignValuesToSettings(AssignValuesToSettings);
                form.BeginInvoke(method, new object[] { settings, statComDeserialize });
            }
            else
            {
                LVStatComModuleForm form = (LVStatComModuleForm)LVStatCom.GetApp().MainForm;
                form.Location = statComDeserialize.WindowLocation;
                form.Size = statComDeserialize.WindowSize;

                // Code that locks the same settings object sees all six values change together,
                // including the forced Stop state.
                lock (settings)
                {
                    // The record holds these modes as plain ints; they are cast back to the enum
                    // types the settings store, the reverse of the (int) casts in
                    // AssignSettingsToValues.
                    settings["StatComType"].Value = (LVEmsStatCom.FunctionType)statComDeserialize.StatComType;
                    settings["CtrlMode"].Value = (LVEmsStatCom.CtrlMode)statComDeserialize.CtrlMode;
                    settings["VdcRefCommand"].Value = statComDeserialize.VdcRefCommand;
                    settings["VacRefCommand"].Value = statComDeserialize.VacRefCommand;
                    settings["PhaseAjuster"].Value = statComDeserialize.PhaseAjuster;
                    ///
                    /// On démarre jamais l'instrument
                    /// 
                    settings["StartStop"].Value = StartStopStatus.Stop;
                }
            }
        }

        /// <summary>
        /// Runs on whatever thread calls it, with no InvokeRequired check. Each unboxing cast
        /// throws InvalidCastException if a setting holds a different boxed type, e.g. a double in
        /// VdcRefCommand.
        /// </summary>
        public void AssignSettingsToValues(
            LVStatComSettings settings, ref LVStatComSerializable statComSerialize)
        {
            LVStatComModuleForm form = (LVStatComModuleForm)LVStatCom.GetApp().MainForm;

            statComSerialize.StatComType = (int)settings["StatComType"].Value;
            statComSerialize.CtrlMode = (int)settings["CtrlMode"].Value;
            statComSerialize.VdcRefCommand = (float)settings["VdcRefCommand"].Value;
            statComSerialize.VacRefCommand = (float)settings["VacRefCommand"].Value;
            statComSerialize.PhaseAjuster = (int)settings["PhaseAjuster"].Value;
            statComSerialize.WindowLocation = form.Location;
            statComSerialize.WindowSize = form.Size;
        }
        #endregion
    }
}
