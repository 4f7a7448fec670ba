/*
 * Builds an angle meter with one function, "A", at index 0. Creating the function creates its
 * mode, whose constructor calls InitMode to register a single unnamed mode entry. That entry holds
 * the unit set, which defines a measured-quantity column and an instrument column, both in
 * degrees.
 */
namespace RaltaLia.Instruments.LVSvc
{
    using System;
    using RaltaLia.Windows.Forms;

    public class LVSvcAngleFunction : LVMeterFunction
    {
        public LVSvcAngleFunction()
        {
            base.AddFunction("A", 0, new MeterModeAngle());
            // Index 0 is the only function registered just above, so it is the only valid choice
            // here.
            CurrentFunctionIndex = 0;
        }


    }

    public class MeterModeAngle : MeterMode
    {
        public MeterModeAngle()
        {
            InitMode();
        }
        protected override void InitMode()
        {
            // The mode is registered under an empty name with its own new unit set, so every
            // MeterModeAngle owns a separate MeterUnitsAngle.
            AddMode("", new MeterUnitsAngle(), true);
        }
    }

    public class MeterUnitsAngle : MeterUnits
    {
        public MeterUnitsAngle()
        {
            // first Column= measured quantity unit
            AddUnit("", "°", DeviceType.PictureOnOff, true);
            // 2nd column = measuring instrument unit
            AddUnit("180.0", "°", DeviceType.TextMessage, true); 

        }

        public override double Convert(double val, int unitFrom, int unitTo)
        {
            throw new Exception("The method or operation is not implemented.");
        }
    }

}
