/*
 * Delegate with the same shape as IStepConverter.Step, taking a value, a step and a step count.
 */
namespace RaltaLia.Settings
{
    delegate object StepOperation(object val, object step, int nbSteps);
}
