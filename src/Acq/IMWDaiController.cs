/*
 * Declares a controller contract for one hardware unit: connection, on/off switches for RF power,
 * modulation and VCO source, gain, source and filter bytes for four ADC channels, scope inputs,
 * trigger and time base, and queries for meter, scope and firmware data. Methods named Set return
 * nothing, while the Send, Ask and Poll methods return a bool, except SendThermistorValue, which
 * returns nothing. Power meter AC gain and factor are floats with matching getters.
 */
namespace RaltaLia.Acq
{
    internal interface IMWDaiController : IController
    {
        void Connect();

        void Disconnect();

        bool IsConnected();

        void SetRFPower(bool value);

        void SetVcoModulation(bool value);
        
        void SetPinModulation(bool value);

        void SetVCOSource(bool value);

        void SetStartScopeAcq(bool value);

        void SetGNDin4(bool value);

        void SetADC1Gain(byte value);

        void SetADC1Source(byte value);

        void SetADC1Filter(byte value);

        void SetADC2Gain(byte value);
        
        void SetADC2Source(byte value);

        void SetADC2Filter(byte value);

        void SetADC3Gain(byte value);

        void SetADC3Source(byte value);

        void SetADC3Filter(byte value);

        void SetADC4Gain(byte value);

        /// <summary>
        /// ADC4 is the only channel whose gain can also be read back through this contract.
        /// </summary>
        byte GetADC4Gain();

        void SetADC4Source(byte value);

        void SetADC4Filter(byte value);

        void SetThermistorValue(float value);

        void SetScopeCh1Input(int value);

        void SetScopeCh2Input(int value);

        void SetScopeTrigLevel( float value );

        void SetScopeTrigSlope( int value );

        void SetScopeTrigSource( int value );

        bool SendScopeTrig();

        bool SendScopeTimeBase(int value);

        bool SendScopeSrc();

        bool SendCtrlReg();

        bool SendSWRCF(float data);

        bool SendADC1Command();

        bool SendADC2Command();

        bool SendADC3Command();

        bool SendADC4Command();

        void SendThermistorValue();

        bool AskPowerMeterData();
        
        bool AskAmmeterData();

        bool AskSWRMeterData();
        
        bool AskVoltmeterData();

        bool AskScopeData();

        bool AskFirmwareRevision();

        bool AskSWRFilterOut();

        bool SendACSource();

        void SetPowerMeterACGain(float gain);

        float GetPowerMeterACGain();

        void SetPowerMeterACFact(float factor);

        float GetPowerMeterACFact();

        /// <summary>
        /// Takes the byte array, the count of bytes to use and a target address as separate
        /// arguments.
        /// </summary>
        bool SendToDAC(byte[] data, int nbrBytes, int addr);

        bool SendVCOFreq(float data);
        
        bool AskFreq();

        /// <summary>
        /// Returns model and revision through the two ref arguments instead of a return value.
        /// </summary>
        void GetFirmwareRevision(ref int model, ref int revNumber);

        bool PollScopeAcq();

        void SetAmpli60dB(bool value);

        bool GetAmpli60dB();
    }
}
