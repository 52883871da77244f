/*
 * Defines the meter readouts for the instrument: angle, current and voltage. Each readout is a
 * function built from a mode object, and the mode registers a units object. Each function
 * constructor registers one function under a single letter. Each mode constructor calls its
 * InitMode override to add one mode bound to a new units instance. Each units class registers two
 * entries with the same symbol, one per device type: the LV_TORQUE entry has an empty first string
 * and the LV_EMSI entry has a numeric string such as "180.0". Convert throws in every units class.
 */
namespace RaltaLia.Instruments.LVStatCom
{
    using System;
    using RaltaLia.Windows.Forms;
    using RaltaLia.Instruments.LVStatCom.Resources.Translation;

    /// <summary>
    /// Registers one function "A" holding a single angle mode and selects it.
    /// </summary>
    public class LVStatComAngleFunction : LVMeterFunction
    {
        public LVStatComAngleFunction()
            : base()
        {
            // The second argument is 0 here; the current and voltage functions pass 0 or 1
            // depending on the selected mode.
            AddFunction("A", 0, new MeterModeAngle());
            CurrentFunctionIndex = 0;
        }
    }

    public class MeterModeAngle : MeterMode
    {
        public MeterModeAngle() : base()
        {
           // The constructor calls the override itself right after base(), so the mode is in place
           // once construction ends.
           InitMode();
        }
        protected override void InitMode()
        {
            // Empty mode label, unlike the AC and DC modes, which use translated strings.
            AddMode("", new MeterUnitsAngle(), true);
        }
    }

    public class MeterUnitsAngle : MeterUnits
    {
        #region Constructor
        public MeterUnitsAngle()
            : base()
        {
            // Both entries use the degree symbol and differ only by device type and first string.
            AddUnit("", "°", DeviceType.LV_TORQUE, true);
            AddUnit("180.0", "°", DeviceType.LV_EMSI, true);
        }
        #endregion

        #region Methods
        /// <summary>
        /// Always throws, so any request to convert this meter between its units fails.
        /// </summary>
        public override double Convert(double val, int unitFrom, int unitTo)
        {
            throw new Exception("The method or operation is not implemented.");
        }
        #endregion
    }

    /// <summary>
    /// Same two-entry layout as the other units classes, with "%" and "100.0" for LV_EMSI.
    /// </summary>
    public class MeterUnitsPercent : MeterUnits
    {
        #region Constructor
        public MeterUnitsPercent()
            : base()
        {
            AddUnit("", "%", DeviceType.LV_TORQUE, true);
            AddUnit("100.0", "%", DeviceType.LV_EMSI, true);
        }
        #endregion

        #region Methods
        /// <summary>
        /// Always throws, like every Convert in this file.
        /// </summary>
        public override double Convert(double val, int unitFrom, int unitTo)
        {
            throw new Exception("The method or operation is not implemented.");
        }
        #endregion
    }

    

    public class LVStatComCurrentFunction : LVMeterFunction
    {
        #region Constructor
        /// <summary>
        /// Only AC and DC are handled; any other value adds no function and leaves
        /// CurrentFunctionIndex unset.
        /// </summary>
        public LVStatComCurrentFunction(CurrentMode modeSel)
            : base()
        {
            if (modeSel == CurrentMode.AC)
            {
                AddFunction("D", 0, new MeterModeCurrentAC());
                CurrentFunctionIndex = 0;
            }
            else if (modeSel == CurrentMode.DC)
            {
                // DC registers with 1 as the second argument, yet CurrentFunctionIndex is set to 0
                // exactly as in the AC branch.
                AddFunction("D", 1, new MeterModeCurrentDC());
                CurrentFunctionIndex = 0;
            }

        }
        #endregion
    }

    public class MeterModeCurrentAC : MeterMode
    {
        public MeterModeCurrentAC()
            : base()
        {
            InitMode();
        }
        protected override void InitMode()
        {
            // The AC current mode is labelled with the translated Strings.ModeAC, while
            // MeterModeCurrentDC uses an empty label.
            AddMode(Strings.ModeAC, new MeterUnitsCurrent(), true);
        }
    }

    public class MeterModeCurrentDC : MeterMode
    {
        public MeterModeCurrentDC()
            : base()
        {
            InitMode();
        }
        protected override void InitMode()
        {
            AddMode("", new MeterUnitsCurrent(), true);
        }
    }

    public class MeterUnitsCurrent : MeterUnits
    {
        #region Constructor
        public MeterUnitsCurrent()
            : base()
        {
            AddUnit("", "A", DeviceType.LV_TORQUE, true);
            // LV_EMSI entry carries "2.0" with symbol "A".
            AddUnit("2.0", "A", DeviceType.LV_EMSI, true);
        }
        #endregion

        #region Methods
        public override double Convert(double val, int unitFrom, int unitTo)
        {
            // Always throws; no conversion between current units is available.
            throw new Exception("The method or operation is not implemented.");
        }
        #endregion
    }





    public class LVStatComVoltageFunction : LVMeterFunction
    {
        #region Constructor
        /// <summary>
        /// Three cases: AC passes 0, and both DC and any other value pass 1. The fallback uses
        /// MeterModeVoltage instead of MeterModeVoltageDC.
        /// </summary>
        public LVStatComVoltageFunction(VoltageModeSel modeSel)
            : base()
        {
            if (modeSel == VoltageModeSel.AC)
            {
                AddFunction("C", 0, new MeterModeVoltageAC());
                CurrentFunctionIndex = 0;
            }
            else if (modeSel == VoltageModeSel.DC)
            {
                AddFunction("C", 1, new MeterModeVoltageDC());
                CurrentFunctionIndex = 0;
            }
            else
            {
                // Any value other than AC or DC lands here, e.g. a third member of VoltageModeSel.
                AddFunction("C", 1, new MeterModeVoltage());
                CurrentFunctionIndex = 0;
            }

        }
        #endregion
    }

    public class MeterModeVoltageAC : MeterMode
    {
        public MeterModeVoltageAC()
            : base()
        {
            InitMode();
        }
        protected override void InitMode()
        {
            AddMode(Strings.ModeAC, new MeterUnitsVoltage(), true);
        }
    }

    public class MeterModeVoltageDC : MeterMode
    {
        public MeterModeVoltageDC()
            : base()
        {
            InitMode();
        }
        protected override void InitMode()
        {
            AddMode(Strings.ModeDC, new MeterUnitsVoltage(), true);
        }
    }
    /// <summary>
    /// Registers exactly what MeterModeVoltageDC registers: the Strings.ModeDC label bound to a new
    /// MeterUnitsVoltage.
    /// </summary>
    public class MeterModeVoltage : MeterMode
    {
        public MeterModeVoltage()
            : base()
        {
            InitMode();
        }
        protected override void InitMode()
        {
            AddMode(Strings.ModeDC, new MeterUnitsVoltage(), true);
        }
    }

    public class MeterUnitsVoltage : MeterUnits
    {
        #region Constructor
        public MeterUnitsVoltage()
            : base()
        {
            AddUnit("", "V", DeviceType.LV_TORQUE, true);
            // LV_EMSI entry carries "100.0" with symbol "V", the same numeric string as the
            // percent units.
            AddUnit("100.0", "V", DeviceType.LV_EMSI, true);
        }
        #endregion

        #region Methods
        /// <summary>
        /// Always throws, like the other units classes.
        /// </summary>
        public override double Convert(double val, int unitFrom, int unitTo)
        {
            throw new Exception("The method or operation is not implemented.");
        }
        #endregion
    }
}
