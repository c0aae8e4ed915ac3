using System;
using RaltaLia.Settings;

namespace RaltaLia.Settings
{
    /// <summary>
    /// Converter used for a setting with step capibilities 
    /// </summary>
    interface IStepConverter
    {
        /// <summary>
        /// Process the convertion when a Mouse wheel event is received
        /// </summary>
        /// <param name="delta"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="ctrl"></param>
        /// <param name="modifier"></param>
        void MouseWheel(int delta, int x, int y, bool ctrl, SettingModifier modifier);

        /// <summary>
        /// Step with this converter
        /// </summary>
        /// <param name="val"></param>
        /// <param name="step"></param>
        /// <returns></returns>
        object Step(object val, object step, int nbSteps);
	}
}
