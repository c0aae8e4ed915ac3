using System;
using RaltaLia.Instruments;
using System.Drawing;

namespace RaltaLia.GarmeTec.LVEmsCommon
{
    /// <summary>
    /// Class encapsulating the current board parameters as fields so they can be serialized
    /// for configuration port.
    /// </summary>
    /// 
    [Serializable]
    internal class LVPwmRectifierSerializable : IEmsSerializable
    {
        #region private fields

        /// <summary>
        /// With [Serializable], these private field names and types form the stored format.
        /// Renaming or retyping a field affects loading configurations saved earlier.
        /// </summary>
        private int pwmRectifierType;
        private float activeCurrentCommand;
        private float reactiveCurrentCommand;
        private int phaseAjuster;
        private float activeCurrentKp;
        private float activeCurrentKi;
        private float reactiveCurrentKp;
        private float reactiveCurrentKi;
        private float dcBusVoltage;
        private float controllerKp;
        private float controllerKi;
        private float dutyCycle;
        private int startStop;
        private Point windowLocation;
        /// <summary>
        /// Defaults give a 805x619 window at location (0,0) until a saved configuration sets them.
        /// </summary>
        private Size windowSize = new Size(805, 619);
        #endregion

        #region Public

        /// <summary>
        /// Object default constructor
        /// </summary>
        public LVPwmRectifierSerializable()
        {
            //point and size default assigned above.
        }

        /// <summary>
        /// Serializable objects has a compare method
        /// </summary>
        /// <param name="compare"></param>
        /// <returns></returns>
        public bool Equals(LVPwmRectifierSerializable compare)
        {
            // This overload does not override object.Equals or GetHashCode, so collections and
            // object.Equals still compare references. A null compare throws
            // NullReferenceException. Float fields are compared exactly, so values that differ
            // only by rounding count as different.
            if (PwmRectifierType != compare.PwmRectifierType ||
                ActiveCurrentCommand != compare.ActiveCurrentCommand ||
                ReactiveCurrentCommand != compare.ReactiveCurrentCommand ||
                PhaseAjuster != compare.PhaseAjuster ||
                ActiveCurrentKp != compare.ActiveCurrentKp ||
                ActiveCurrentKi != compare.ActiveCurrentKi ||
                ReactiveCurrentKp != compare.ReactiveCurrentKp ||
                ReactiveCurrentKi != compare.ReactiveCurrentKi ||
                DCBusVoltage != compare.DCBusVoltage ||
                ControllerKp != compare.ControllerKp ||
                ControllerKi != compare.ControllerKi ||
                DutyCycle != compare.DutyCycle ||
                StartStop != compare.StartStop ||
                WindowLocation != compare.WindowLocation ||
                WindowSize != compare.WindowSize)
                return false;
            else
                return true;
        }

        #endregion
        
        #region Properties
        /// <summary>
        /// PWM rectifier type
        /// </summary>
        public int PwmRectifierType
        {
            set { pwmRectifierType = value; }
            get { return pwmRectifierType; }
        }
        /// <summary>
        /// Active current
        /// </summary>
        public float ActiveCurrentCommand
        {
            set { activeCurrentCommand = value; }
            get { return activeCurrentCommand; }
        }
        /// <summary>
        /// Reactive current 
        /// </summary>
        public float ReactiveCurrentCommand
        {
            set { reactiveCurrentCommand = value; }
            get { return reactiveCurrentCommand; }
        }
        /// <summary>
        /// Phase ajuster
        /// </summary>
        public int PhaseAjuster
        {
            set { phaseAjuster = value; }
            get { return phaseAjuster; }
        }
        /// <summary>
        /// Active current Kp
        /// </summary>
        public float ActiveCurrentKp
        {
            set { activeCurrentKp = value; }
            get { return activeCurrentKp; }
        }
        /// <summary>
        /// Active current Ki
        /// </summary>
        public float ActiveCurrentKi
        {
            set { activeCurrentKi = value; }
            get { return activeCurrentKi; }
        }
        /// <summary>
        /// Reactive current Kp
        /// </summary>
        public float ReactiveCurrentKp
        {
            set { reactiveCurrentKp = value; }
            get { return reactiveCurrentKp; }
        }
        /// <summary>
        /// Reactive current Ki
        /// </summary>
        public float ReactiveCurrentKi
        {
            set { reactiveCurrentKi = value; }
            get { return reactiveCurrentKi; }
        }
        /// <summary>
        /// DC bus voltage
        /// </summary>
        public float DCBusVoltage
        {
            set { dcBusVoltage = value; }
            get { return dcBusVoltage; }
        }
        /// <summary>
        /// Controller Kp
        /// </summary>
        public float ControllerKp
        {
            set { controllerKp = value; }
            get { return controllerKp; }
        }
        /// <summary>
        /// Controller Ki
        /// </summary>
        public float ControllerKi
        {
            set { controllerKi = value; }
            get { return controllerKi; }
        }
        /// <summary>
        /// Duty cycle
        /// </summary>
        public float DutyCycle
        {
            set { dutyCycle = value; }
            get { return dutyCycle; }
        }
        /// <summary>
        /// Start/Stop
        /// </summary>
        public int StartStop
        {
            set { startStop = value; }
            get { return startStop; }
        }
        /// <summary>
        /// Window location
        /// </summary>
        public Point WindowLocation
        {
            set { windowLocation = value; }
            get { return windowLocation; }
        }
        /// <summary>
        /// Window size
        /// </summary>
        public Size WindowSize
        {
            set { windowSize = value; }
            get { return windowSize; }
        }
        #endregion
    }
}
