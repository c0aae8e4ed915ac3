/*
 * Talks to a drive over a serial port with a text protocol. CompleteMsg builds each request, and
 * ReadValue or WriteValue sends it and waits for the reply through ReadCommPort. Getters either
 * read a value with its own function code, or first select a monitor item with F3 and then read it
 * with 72; strSpFct remembers the selected item so that F3 is sent only when the item changes.
 * Readings are scaled by fixed factors, and setters encode values as four hex digits. Failures
 * come back as -9999, and the multi-step setters add these codes, so any nonzero sum means at
 * least one step failed.
 */
using System;
using System.IO.Ports;

namespace LV8540
{
    class LV8540
    {
        /// <summary>
        /// Station number, sent as two digits right after ENQ.
        /// </summary>
        const int nStation = 0x00;
        /// <summary>
        /// Sent as the single digit that follows the function code.
        /// </summary>
        const int nWaitingTime = 1;

        SerialPort RS232;
        /// <summary>
        /// Monitor item last selected with F3. It is null at first, so the first selecting getter
        /// always sends F3.
        /// </summary>
        string strSpFct; 


        bool bInit = false;
        public LV8540()
        {
          
        }

        public bool Get_IsControlAvailable()
        {
            // True only when the reply parses to 2; a failed read (-9999) gives false.
            int nResponse = ReadValue(CompleteMsg("7B", ""));

            if (nResponse == 2) return true;
            return false;
        }

        

        public double Get_InputPower()
        {
            if (strSpFct != "0D")
            {
                strSpFct = "0D";
                this.WriteValue(CompleteMsg("F3", strSpFct));
            }           

            return (this.ReadValue(CompleteMsg("72", "")) * 10d);
        }

        public int Get_InverterStatus()
        {
            return this.ReadValue(CompleteMsg("7A", ""));
        }

        public double Get_MotorLoadFactor()
        {
            if (strSpFct != "18")
            {
                strSpFct = "18";
                this.WriteValue(CompleteMsg("F3", strSpFct));
            }

            // The -9999 failure code is scaled like a reading, so a failure here comes back as
            // -999.9.
            return (this.ReadValue(CompleteMsg("72", "")) / 10d);
        }

        public double Get_OLThermalRelayLoadFactor()
        {
            if (strSpFct != "0A")
            {
                strSpFct = "0A";
                this.WriteValue(CompleteMsg("F3", strSpFct));
            }

            return (this.ReadValue(CompleteMsg("72", "")) / 10d);
        }

        public double Get_OutputCurrent()
        {
            return (this.ReadValue(CompleteMsg("70", "")) / 100d);
        }

        public double Get_OutputPeakCurrent()
        {
            if (strSpFct != "0B")
            {
                strSpFct = "0B";
                this.WriteValue(CompleteMsg("F3", strSpFct));
            }

            return (this.ReadValue(CompleteMsg("72", "")) / 100d);
        }

        public double Get_OutputPeakVoltage()
        {
            if (strSpFct != "0C")
            {
                strSpFct = "0C";
                this.WriteValue(CompleteMsg("F3", strSpFct));
            }

            return (this.ReadValue(CompleteMsg("72", "")) / 10d);
        }

        public double Get_OutputPower()
        {
            if (strSpFct != "0E")
            {
                strSpFct = "0E";
                this.WriteValue(CompleteMsg("F3", strSpFct));
            }

            return (this.ReadValue(CompleteMsg("72", "")) * 10d);
        }

        public double Get_OutputVoltage()
        {
            return (this.ReadValue(CompleteMsg("71", "")) / 10d);
        }

        public int Get_Speed()
        {
            return (this.ReadValue(CompleteMsg("6F", "")));
        }

        public double Get_TorqueImperialActual()
        {
            //Send Command
            if (strSpFct != "07")
            {
                strSpFct = "07";
                this.WriteValue(CompleteMsg("F3", strSpFct));
            }
            
            // The raw value is in thousandths of 8.984, so a raw 1000 reads as 8.984;
            // Set_TorqueImperial applies the inverse.
            return (this.ReadValue(CompleteMsg("72", "")) / 1000d * 8.984);
        }

        public double Get_TorqueMetricActual()
        {
            //Send Command
            if (strSpFct != "07")
            {
                strSpFct = "07";
                this.WriteValue(CompleteMsg("F3", strSpFct));
            }

            // Uses the same raw reading as the imperial getter, scaled by 12.18 instead.
            return (this.ReadValue(CompleteMsg("72", "")) / 1000d * 12.18);
        }

        public double Get_RunningSpeed()
        {
            //Send Command
            if (strSpFct != "06")
            {
                strSpFct = "06";
                this.WriteValue(CompleteMsg("F3", strSpFct));
            }

            
            return (this.ReadValue(CompleteMsg("72", "")));
        }

        public bool Initialize(int nPort)
        {
            if (!this.bInit)
            {
                try
                {
                    // The port name is COM plus the number, at 38400 baud, even parity, 8 data
                    // bits and 2 stop bits. If creating or opening the port throws, the method
                    // returns false and bInit stays false, so a later call tries again.
                    this.RS232 = new SerialPort("COM" + Convert.ToString(nPort), 38400, Parity.Even, 8, StopBits.Two);

                    this.RS232.Open();
                }
                catch (Exception)
                {
                    return false;
                }

                this.bInit = true;
            }
            return true;
        }

        public void Close()
        {
            // Only closes a port that Initialize opened, so a second Close does nothing.
            if (this.bInit)
            {
                this.RS232.Close();
                this.bInit = false;
            }
        }

        /// <summary>
        /// The value goes out as four upper-case hex digits. 1800 rpm becomes "0708". Fractions are
        /// truncated.
        /// </summary>
        public int Set_Speed(double Speed_RPM)
        {
            int nSpeed_Rpm = (int)Speed_RPM;
            string strSpeed_Rpm = nSpeed_Rpm.ToString("X");
            while (strSpeed_Rpm.Length < 0x04)
                strSpeed_Rpm = "0" + strSpeed_Rpm;

            return this.WriteValue(CompleteMsg("ED", strSpeed_Rpm));
        }

        public int Set_SpeedMode()
        {
            // Sends FA 00, 96 0FA0 and 83 0000 in that order. Each failed write adds -9999, so
            // -19998 means two of them failed.
            int nWrong = this.WriteValue(CompleteMsg("FA", "00"));          
            
            nWrong += this.WriteValue(CompleteMsg("96", "0FA0"));
            nWrong += this.WriteValue(CompleteMsg("83", "0000"));

            return nWrong;
        }

        public int Set_TorqueImperial(double Torque_Imp)
        {

            // Truncates torque * 1000 / 8.984 and pads it to four hex digits: 8.984 gives 1000,
            // sent as 03E8.
            int nTorque_Imp = (int)(Torque_Imp * 1000 / 8.984);
            string strTorque_Imp = nTorque_Imp.ToString("X");
            while (strTorque_Imp.Length < 0x04)
                strTorque_Imp = "0" + strTorque_Imp;

            return this.WriteValue(CompleteMsg("96", strTorque_Imp));
        }

        public int Set_TorqueMetric(double Torque_Nm)
        {

            // 12.18 Nm gives 1000, sent as 03E8.
            int nTorque_Nm = (int)(Torque_Nm * 1000 / 12.18);
            string strTorque_Nm = nTorque_Nm.ToString("X");
            while (strTorque_Nm.Length < 0x04)
                strTorque_Nm = "0" + strTorque_Nm;

            return this.WriteValue(CompleteMsg("96", strTorque_Nm));
        }

        public int Set_TorqueMode()
        {
            // Five writes in order: FA 80, 83 0001, 82 0000, zero speed and zero torque. The sum
            // is 0 only if every one succeeds.
            int nWrong = this.Stop_TorqueMode();

            nWrong += this.WriteValue(CompleteMsg("83", "0001"));
            nWrong += this.WriteValue(CompleteMsg("82", "0000"));
            nWrong += this.Set_Speed(0);
            nWrong += this.Set_TorqueMetric(0);

            return nWrong;
        }

        public int Start_Speed_Forward()
        {
            // Start_Torque sends this same FA 02 frame.
            return this.WriteValue(CompleteMsg("FA", "02"));
        }

        public int Start_Speed_Reverse()
        {
            return this.WriteValue(CompleteMsg("FA", "04"));
        }

        public int Start_Torque()
        {
            return this.WriteValue(CompleteMsg("FA", "02"));
        }

        public int Stop_SpeedMode()
        {
            return this.WriteValue(CompleteMsg("FA", "00"));
        }

        public int Stop_TorqueMode()
        {
            return this.WriteValue(CompleteMsg("FA", "80"));
        }

        string CompleteMsg(string strFunction, string strValue)
        {
            int nCalc = 0x00;
            // Before the checksum the frame holds ENQ, the station as two digits, the function
            // code, the waiting-time digit and the value. Set_Speed(1800) yields ENQ followed by
            // 00ED10708.
            string strMsgNotCalc = ((char)0x05).ToString() + string.Format("{0:00}", nStation) + strFunction + Convert.ToString(nWaitingTime) + strValue;

            // The checksum adds the character codes of everything after the ENQ and keeps the last
            // two hex digits. "007B1" sums to 0x10A, so "0A" is sent, followed by CR LF.
            for (int j = 1; j < strMsgNotCalc.Length; j++)
                nCalc += (int)strMsgNotCalc[j];
            string strCalc = nCalc.ToString("X");
            strCalc = strCalc.Substring(strCalc.Length - 0x02, 0x02);
            return strMsgNotCalc + strCalc + ((char)0x0D).ToString() + ((char)0x0A).ToString();
        }

        /// <summary>
        /// Polls ReadExisting until something arrives and gives up after about 50000 empty polls.
        /// The limit counts polls, not time, so how long it waits depends on how fast each poll
        /// returns. The result holds everything read up to the poll that brought a CR, including
        /// any bytes after it.
        /// </summary>
        string ReadCommPort()
        {
            string strMsgRecv = "";
            double WatchDog = 0;

            strMsgRecv += RS232.ReadExisting();
            while ((strMsgRecv.Length <= 0) && (WatchDog <= 50000))
            {
                strMsgRecv += RS232.ReadExisting();
                WatchDog++;
            }

            // An empty string means no answer, and both callers turn it into -9999.
            if (WatchDog > 50000)
            {
                return "";     
            }

            // Once data has begun, the loop waits for a CR as long again, so a reply that is cut
            // off part way counts as no answer.
            bool bFin = false;
            WatchDog = 0;
            while (!bFin)
            {
                for (int i = 0; i < strMsgRecv.Length; i++)
                {
                    if (strMsgRecv[i] == (char)0x0D)
                        bFin = true;
                }
                if (!bFin)
                {
                    if (++WatchDog > 50000)
                        return "";
                    strMsgRecv += RS232.ReadExisting();
                }
            }

            return strMsgRecv;
        }

        /// <summary>
        /// Sends the request and parses the hex value of a checked reply. A NAK (0x15) as the first
        /// character or a checksum mismatch causes a resend. Both share one counter, so there are
        /// at most 21 sends before -9999. A send that throws, as it does before Initialize, or a
        /// silent port returns -9999 at once.
        /// </summary>
        int ReadValue(string strMessage)
        {
            int nCalc = 0;
            int nCount = 0;
            
            while (true)
            {

                try
                {
                    RS232.Write(strMessage);
                }
                catch (System.Exception)
                {
                    return -9999;
                }

                string strMsgRecv = ReadCommPort();

                if (strMsgRecv.Length == 0)
                {
                    return -9999;
                }

                if (strMsgRecv[0] == (char)0x15)
                {
                    if (nCount >= 20)
                    {
                        //Cannot Read Data, Control Turned On ?
                        return -9999;
                    }
                    else
                    {
                        nCount++;
                        continue;
                    }
                }

                // The value starts at index 3 and runs Length - 7 characters. Two checksum hex
                // digits and two trailing characters follow it, and the sum covers characters 1
                // through Length - 5. In an 11-character reply the value is characters 3-6 and the
                // checksum characters 7-8.
                nCalc = 0;
                for (int i = 1; i < (strMsgRecv.Length - 4); i++)
                    nCalc += (int)strMsgRecv[i];

                string strCalc = nCalc.ToString("X");
                strCalc = strCalc.Substring(strCalc.Length - 0x02, 0x02);
                string strSum = strMsgRecv.Substring(strMsgRecv.Length - 4, 0x02);

                if (strCalc == strSum)
                {                    
                    string strValueInHex = strMsgRecv.Substring(3, (strMsgRecv.Length - 7));
                    return (int.Parse(strValueInHex, System.Globalization.NumberStyles.HexNumber));
                }
                else
                {
                    if (nCount >= 20)
                    {
                        //Checksum not correct
                        break;
                    }
                    else
                    {
                        nCount++;
                        continue;
                    }
                }
            }
            //Checksum not correct
            return -9999;
        }

        /// <summary>
        /// Any reply that does not start with NAK counts as success (0), and its checksum is not
        /// checked. A NAK gets exactly one resend; a second NAK, silence or a send exception
        /// returns -9999.
        /// </summary>
        int WriteValue(string strMessage)
        {
            try
            {
                RS232.Write(strMessage);
            }
            catch (System.Exception)
            {
                return -9999;
            }

            string strMsgReceived = ReadCommPort();

            if (strMsgReceived.Length == 0)
                return -9999;

            if (strMsgReceived[0] == (char)0x15)
            {
                try
                {
                    RS232.Write(strMessage);
                }
                catch (System.Exception)
                {
                    return -9999;
                }

                strMsgReceived = ReadCommPort();

                if (strMsgReceived.Length == 0 || strMsgReceived[0] == (char)0x15)
                    return -9999;
            }
            return 0;
        }


    }
}
