// Stand-in for LVBridgeSharedMem, the shared-memory link between the virtual device
// (LVBridge) and the outside simulation program that feeds it signals. That program is absent:
// here the block is a table in this process, shared by every link, four doubles per input.
namespace LVBridge
{
    internal class LVBridgeSharedMem
    {
        private static readonly double[,] block = new double[32, 4];

        public void ConnectToShareMem()
        {
        }

        public void Disconnect()
        {
        }

        /// <summary>
        /// Copies amplitude, frequency, phase and DC of the input into values.
        /// </summary>
        public unsafe void GetData(int input, double* values)
        {
            lock (block)
            {
                for (int i = 0; i < 4; i++)
                    values[i] = block[input, i];
            }
        }

        /// <summary>
        /// Takes the values in the order LVBridge writes them: amplitude, frequency, DC, phase.
        /// </summary>
        public void SetData(int input, double amplitude, double frequency, double dc, double phase)
        {
            lock (block)
            {
                block[input, 0] = amplitude;
                block[input, 1] = frequency;
                block[input, 2] = phase;
                block[input, 3] = dc;
            }
        }
    }
}
