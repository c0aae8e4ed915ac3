/*
 * Wraps the native WinUsbWrapper.dll calls for one USB device, addressed by a product index and a
 * hub member index that are passed to every call. The constructor opens the device, sets pipe
 * timeouts and records the outcome in moduleValid, which GetFunctionality also reads and can
 * clear. Each Read method writes a one-byte command on pipe 1 and reads the reply from an IN pipe
 * (pipe number ORed with 0x80). It decodes the reply as big-endian values into fields that the
 * getters return. ReadAcq and WriteAcq move longer buffers in 64-byte packets. GetDeviceId and
 * GetCalibratedValues need their matching Read method to run first, or they index a null array.
 */
using System;
using System.Runtime.InteropServices;

namespace RaltaLia.LorvaNo
{
    /******************************************************************
    *      - AcqWrapped.cs Class
    *******************************************************************/
    class AcqWrapped
    {
        #region Interface with WinUsb
        /// <summary>
        /// The class treats an int result of 0 from these native calls as success. The byte pipe ID
        /// follows USB endpoint addressing, where bit 0x80 marks an IN (device-to-host) endpoint.
        /// </summary>
        [DllImport("WinUsbWrapper.dll")]
        public static extern int OpenSpecificDevice(int aIdIndex, int aMemberIndex);
        [DllImport("WinUsbWrapper.dll", CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
        public static extern string GetSerialNumber(int mIndex, int mMemberIndex);
        [DllImport("WinUsbWrapper.dll")]
        public static extern int SetPipePolicy2(int mIndex, int mMemberIndex, int aTimeout, byte aPipeId);
        [DllImport("WinUsbWrapper.dll")]
        public static extern int WriteToDevice2(int mIndex, int mMemberIndex, byte[] aBuffer, int aSize, ref int aBytesWritten, byte aPipeId);
        [DllImport("WinUsbWrapper.dll")]
        public static extern int ReadFromDevice2(int mIndex, int mMemberIndex, byte[] aBuffer, int aSize, ref int aBytesRead, byte aPipeId);
        [DllImport("WinUsbWrapper.dll")]
        public static extern int CloseDevice2(int mIndex, int mMemberIndex);
                
        #endregion

        #region Main Constructor
        /// <summary>
        /// Only the result of OpenSpecificDevice decides moduleValid. The SetPipePolicy2 results
        /// are not checked.
        /// </summary>
        public AcqWrapped(int aIdIndex, int no, int timeOut)
        {
            try
            {
                // Both arrays stay null until ReadCalibratedValues or ReadDeviceId allocates them.
                calibratedValues = null;
                deviceId = null;

                mIndex = aIdIndex; //Set Product Configure Index
                mMemberIndex = no; //Set USB Hub Member index 
                //Open Specific Device using 2 Types of parameter
                int retVal = OpenSpecificDevice(mIndex, mMemberIndex);

                //If Module Open Success
                if (retVal == 0)
                {
                    moduleValid = true;

                    // Sets the same timeout on OUT and IN endpoints 1, 2 and 3 (0x01, 0x81, 0x02,
                    // 0x82, 0x03, 0x83).
                    retVal = SetPipePolicy2(mIndex, mMemberIndex, timeOut, (byte)(1 & 0xFF));
                    retVal = SetPipePolicy2(mIndex, mMemberIndex, timeOut, (byte)((1 | 0x80) & 0xFF));
                    retVal = SetPipePolicy2(mIndex, mMemberIndex, timeOut, (byte)(2 & 0xFF));
                    retVal = SetPipePolicy2(mIndex, mMemberIndex, timeOut, (byte)((2 | 0x80) & 0xFF));
                    retVal = SetPipePolicy2(mIndex, mMemberIndex, timeOut, (byte)(3 & 0xFF));
                    retVal = SetPipePolicy2(mIndex, mMemberIndex, timeOut, (byte)((3 | 0x80) & 0xFF));
                }
                else
                {
                    moduleValid = false;
                }
            }
            catch (Exception)
            {
                // Any exception, such as the DLL failing to load, leaves the module marked invalid
                // and is not rethrown.
                moduleValid = false;
            }
        }
        #endregion

        #region Dispose
        /// <summary>
        /// Exceptions from closing are swallowed. moduleValid and the cached fields are left
        /// unchanged.
        /// </summary>
        public void Dispose()
        {
            try
            {
                CloseDevice2(mIndex, mMemberIndex);
            }
            catch (Exception)
            {
            }

        }
        #endregion

        #region DeviceType+DeviceId
        /// <summary>
        /// Any earlier deviceId array is replaced with six zeros before the exchange. For an index
        /// other than 4 or 9, the command is sent but no reply is read, so the six values stay
        /// zero.
        /// </summary>
        public void ReadDeviceId(int index)
        {
            int retVal = 0;
            int numBytesWritten = 0;
            byte[] command = new byte[64];
            deviceId = new uint[6];

            command[0] = (byte)index;
            WriteToDevice2(mIndex, mMemberIndex, command, 1, ref numBytesWritten, 1);

            // Index 4 takes its reply from pipe 1 IN and index 9 from pipe 3 IN. Both replies are
            // decoded the same way.
            if (index == 4)
            {
                ReadFromDevice2(mIndex, mMemberIndex, command, 64, ref retVal, (byte)(1 | 0x80));
                for (int i = 0; i < 6; i++)
                {
                    // Each ID is four consecutive reply bytes, most significant first, and only
                    // the first 24 bytes are used. For example, 0x12, 0x34, 0x56, 0x78 gives
                    // 0x12345678.
                    deviceId[i] = ((uint)command[i * 4] << 24) + ((uint)command[i * 4 + 1] << 16)
                        + ((uint)command[i * 4 + 2] << 8) + (uint)command[i * 4 + 3];
                }
            }
            else if (index == 9)
            {
                ReadFromDevice2(mIndex, mMemberIndex, command, 64, ref retVal, (byte)(3 | 0x80));

                for (int i = 0; i < 6; i++)
                {
                    deviceId[i] = ((uint)command[i * 4] << 24) + ((uint)command[i * 4 + 1] << 16)
                        + ((uint)command[i * 4 + 2] << 8) + (uint)command[i * 4 + 3];
                }
            }
        }
        #endregion

        #region FirmwareVersion
        /// <summary>
        /// Returns the status of the write if it fails, otherwise the status of the read. The read
        /// length is the caller's size, read into a 16-byte buffer.
        /// </summary>
        public int ReadFirmwareVersion(int index, int size, byte pipeId)
        {
            int retVal = 0;
            int numBytesWritten = 0;
            byte[] command = new byte[16];
            command[0] = (byte)index;

            retVal = WriteToDevice2(mIndex, mMemberIndex, command, 1, ref numBytesWritten, 1);
            if (retVal == 0)
            {
                // retVal is passed as the byte-count out parameter, but it is then overwritten by
                // the read's return status, which becomes the method's result.
                retVal = ReadFromDevice2(mIndex, mMemberIndex, command, size, ref retVal, pipeId);
                // The version is the first two reply bytes, high byte first. For example, 0x01,
                // 0x05 gives 0x0105 = 261.
                firmwareVersion = ((uint)command[0] << 8) + (uint)command[1];
            }
            else
            {
                firmwareVersion = 0;
            }

            return retVal;
        }
        #endregion

        #region Lang + Units
        /// <summary>
        /// A failed write sets all three values to 0. After a successful write, the three fields
        /// take reply bytes 0, 1 and 2 from pipe 3 IN, whatever the read returns.
        /// </summary>
        public void Read8960LangAndUnits(int index)
        {
            int retVal = 0;
            int numBytesWritten = 0;
            byte[] command = new byte[16];
            int inLength = 3;
            command[0] = (byte)index;
            retVal = WriteToDevice2(mIndex, mMemberIndex, command, 1, ref numBytesWritten, 1);
            
            if (retVal == 0)
            {
                retVal = ReadFromDevice2(mIndex, mMemberIndex, command, inLength, ref retVal, (byte)(3 | 0x80));
                language = command[0];
                units = command[1];
                nScale = command[2];
            }
            else
            {
                language = 0;
                units = 0;
                nScale = 0;
            }
        }

        public int GetLanguage()
        {
            return language;
        }
        public int GetUnits()
        {
            return units;
        }
        public int GetnScale()
        {
            return nScale;
        }

        #endregion

        #region GetCalibratedValues
        /// <summary>
        /// Sends command 1, then reads two 64-byte replies from pipe 1 IN. Each reply holds 32
        /// big-endian 16-bit values, filling entries 0–31 and then 32–63.
        /// </summary>
        public void ReadCalibratedValues()
        {
            int retVal = 0;
            int numBytesWritten = 0;
            byte[] command = new byte[64];
            calibratedValues = new int[64];
            command[0] = 1;
            WriteToDevice2(mIndex, mMemberIndex, command, 1, ref numBytesWritten, 1);

            ReadFromDevice2(mIndex, mMemberIndex, command, 64, ref retVal, (byte)(1 | 0x80));
            for (int i = 0; i < 32; i++)
            {
                // For example, bytes 0x02, 0x10 give (2 << 8) + 16 = 528.
                calibratedValues[i] = ((int)command[i * 2] << 8) + (int)command[i * 2 + 1];
            }

            ReadFromDevice2(mIndex, mMemberIndex, command, 64, ref retVal, (byte)(1 | 0x80));
            for (int i = 0; i < 32; i++)
            {
                calibratedValues[i + 32] = ((int)command[i * 2] << 8) + (int)command[i * 2 + 1];
            }

        }

        /// <summary>
        /// Only sends command 1 and reads no reply. calibratedValues is not allocated or changed
        /// here.
        /// </summary>
        public void Read8960CalibratedValues()
        {
            int retVal = 0;
            byte[] command = new byte[64];
            command[0] = 1;
            WriteToDevice2(mIndex, mMemberIndex, command, 1, ref retVal, 1);
        }

        /// <summary>
        /// Needs ReadCalibratedValues first. Valid indexes are 0 to 63.
        /// </summary>
        public int GetCalibratedValues(int index)
        {
            return calibratedValues[index];
        }

        #endregion

        #region Get Keys
        /// <summary>
        /// keys needs at least 32 entries. When the module is already invalid, keys is left
        /// untouched and false is returned.
        /// </summary>
        public bool GetFunctionality(uint[] keys, int productNumber)
        {
            int retVal = 0;
            int numBytesRead = 0;
            int numBytesWritten = 0;
            byte[] command = new byte[64];
            if (moduleValid)
            {
                #region GetKeys
                byte ReadPipeId;
                byte opCode;
                // Product 8960 sends command 10 and reads from pipe 3 IN. Every other product
                // sends command 2 and reads from pipe 1 IN. The variable ReadPipeId is used as the
                // write pipe, and opCode as the read pipe.
                switch (productNumber)
                {
                    case 8960:
                        ReadPipeId = 1;
                        opCode = (3 | 0x80);
                        command[0] = 10;
                        break;
                    case 9063:
                        ReadPipeId = 1;
                        opCode = (1 | 0x80);
                        command[0] = 2;
                        break;
                    default:
                        ReadPipeId = 1;
                        opCode = (1 | 0x80);
                        command[0] = 2;
                        break;
                }
                // Repeats the exchange at most five times, stopping as soon as keys[0] and
                // keys[16] differ. The same buffer holds both the outgoing command and the
                // replies.
                for (int j = 0; j < 5; j++)
                {
                    retVal = WriteToDevice2(mIndex, mMemberIndex, command, 1, ref numBytesWritten, ReadPipeId);

                    retVal = ReadFromDevice2(mIndex, mMemberIndex, command, 64, ref numBytesRead, opCode);

                    for (int i = 0; i < 16; i++)
                    {
                        // Each key is four reply bytes, most significant first. The first reply
                        // fills keys 0–15 and the second fills keys 16–31.
                        keys[i] = (UInt32)command[i * 4] * (UInt32)0x01000000 + (UInt32)command[i * 4 + 1] * (UInt32)0x0010000
                                + (UInt32)command[i * 4 + 2] * (UInt32)0x0100 + (UInt32)command[i * 4 + 3];
                    }

                    retVal = ReadFromDevice2(mIndex, mMemberIndex, command, 64, ref numBytesRead, opCode);

                    for (int i = 0; i < 16; i++)
                    {
                        keys[i + 16] = (UInt32)command[i * 4] * (UInt32)0x01000000 + (UInt32)command[i * 4 + 1] * (UInt32)0x0010000
                                + (UInt32)command[i * 4 + 2] * (UInt32)0x0100 + (UInt32)command[i * 4 + 3];
                    }
                    if (keys[0] != keys[16])
                        break;
                }
                #endregion
            }
            // Only the last native call's status is checked. A nonzero status marks the module
            // invalid for later calls too.
            if (retVal != 0)
                moduleValid = false;
            return moduleValid;
        }
        #endregion

        #region GetSerialNumber
        /// <summary>
        /// Replaces sn with the string the native call returns, marshalled as Unicode.
        /// </summary>
        public void GetModuleSerialNumber(ref string sn)
        {
            sn = GetSerialNumber(mIndex, mMemberIndex);
        }
        #endregion

        #region Read and Write data
        /// <summary>
        /// dataAcq needs at least length bytes. For length 150, there are two full 64-byte reads
        /// (bytes 0–127) and then one 22-byte read for bytes 128–149. For length 0, nothing is read
        /// and 0 is returned.
        /// </summary>
        public int ReadAcq(int length, byte[] dataAcq, byte pipeId)
        {
            int numBytesRead = 0;
            int retVal = 0;


            byte[] aDataAcq = new byte[length];
            int i, j;
            // A failed full-packet read returns its status at once, leaving later bytes of dataAcq
            // unchanged.
            for (i = 0; i < length / 64; i++)
            {
                retVal = ReadFromDevice2(mIndex, mMemberIndex, aDataAcq, 64, ref numBytesRead, pipeId);

                if (retVal != 0)
                    return retVal;

                for (j = 0; j < 64; j++)
                {
                    dataAcq[i * 64 + j] = aDataAcq[j];
                }

            }
            // The remainder read's status becomes the result when there is one. Otherwise the last
            // full read's status is returned.
            int reste = (int)(length - (length / 64) * 64);
            if (reste > 0)
            {
                retVal = ReadFromDevice2(mIndex, mMemberIndex, aDataAcq, reste, ref numBytesRead, pipeId);

                for (int l = 0; l < reste; l++)
                {
                    dataAcq[(length / 64) * 64 + l] = aDataAcq[l];
                }
            }
            return retVal;
        }


        /// <summary>
        /// In identified mode, each packet starts with its sequence number as a byte, followed by
        /// 63 payload bytes. Otherwise, packets carry 64 payload bytes. command needs at least
        /// length bytes.
        /// </summary>
        public int WriteAcq(byte[] command, int length, byte pipeId, bool identified)
        {
            int retVal = 0;
            int numBytesWritten = 0;
            int z = 0;
            byte[] LVcommand = new byte[64];
            int i, j, reste;
            if (identified)
            {
                for (i = 0; i < (length / 63); i++)
                {
                    // The byte cast wraps the sequence number back to 0 after packet 255.
                    LVcommand[0] = (byte)i;
                    for (j = 0; j < 63; j++)
                    {
                        LVcommand[j + 1] = command[z];
                        z++;
                    }
                    retVal = WriteToDevice2(mIndex, mMemberIndex, LVcommand, 64, ref numBytesWritten, pipeId);
                    if (retVal != 0)
                        return retVal;
                }
                reste = (int)(length - (length / 63) * 63);
                if (reste > 0)
                {
                    LVcommand[0] = (byte)(length / 63);
                    for (j = 0; j < reste; j++)
                    {
                        LVcommand[j + 1] = command[z];
                        z++;
                    }

                    // For length 130, packets 0 and 1 carry 63 bytes each, and packet 2 carries
                    // the last 4 bytes, written as a 5-byte transfer.
                    retVal = WriteToDevice2(mIndex, mMemberIndex, LVcommand, reste + 1, ref numBytesWritten, pipeId);
                }
            }
            else
            {
                // For length 150, two 64-byte writes are followed by a 22-byte write. A failing
                // full packet stops the loop and returns its status.
                for (i = 0; i < (length / 64); i++)
                {
                    for (j = 0; j < 64; j++)
                    {
                        LVcommand[j] = command[z];
                        z++;
                    }
                    retVal = WriteToDevice2(mIndex, mMemberIndex, LVcommand, 64, ref numBytesWritten, pipeId);
                    if (retVal != 0)
                        return retVal;
                }
                reste = (int)(length - (length / 64) * 64);
                if (reste > 0)
                {
                    for (j = 0; j < reste; j++)
                    {
                        LVcommand[j] = command[z]; z++;
                    }
                    retVal = WriteToDevice2(mIndex, mMemberIndex, LVcommand, reste, ref numBytesWritten, pipeId);
                }
            }
            return retVal;
        }
        #endregion

        #region Getters and Setters
        /// <summary>
        /// Needs ReadDeviceId first. index runs from 0 to 5.
        /// </summary>
        public uint GetDeviceId(int index)
        {
            return deviceId[index];
        }
        public uint GetFirmwareVersion()
        {
            return firmwareVersion;
        }
        public bool GetModuleValid()
        {
            return moduleValid;
        }
        /// <summary>
        /// Applies the timeout to endpoints 0x01, 0x81, 0x02, 0x82 and 0x03. Endpoint 0x83 is not
        /// included here, and the native results are ignored.
        /// </summary>
        public void SetTimeOut(int timeOut)
        {
            SetPipePolicy2(mIndex, mMemberIndex, timeOut, (byte)(1 & 0xFF));
            SetPipePolicy2(mIndex, mMemberIndex, timeOut, (byte)((1 | 0x80) & 0xFF));
            SetPipePolicy2(mIndex, mMemberIndex, timeOut, (byte)(2 & 0xFF));
            SetPipePolicy2(mIndex, mMemberIndex, timeOut, (byte)((2 | 0x80) & 0xFF));
            SetPipePolicy2(mIndex, mMemberIndex, timeOut, (byte)(3 & 0xFF));
        }
        #endregion

        #region Private Members
        // Class Private Member variable
        private uint[] deviceId;
        /// <summary>
        /// These fields hold the results decoded by the Read methods. The firmware version comes
        /// from ReadFirmwareVersion, and language, units and nScale from Read8960LangAndUnits.
        /// </summary>
        private uint firmwareVersion;
        private int language;
        private int units;
        private int nScale;
        /// <summary>
        /// Has 64 entries once ReadCalibratedValues has run, and is null before that.
        /// </summary>
        private int[] calibratedValues;
        /// <summary>
        /// Set by the constructor, and cleared by GetFunctionality when its last native call fails.
        /// </summary>
        private bool moduleValid;
        /// <summary>
        /// Together with mMemberIndex, this identifies the device on every native call. The two
        /// indexes are fixed by the constructor.
        /// </summary>
        private int mIndex;
        public int mMemberIndex;
        #endregion        
    }
}
