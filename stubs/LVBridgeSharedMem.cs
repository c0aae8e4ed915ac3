// Stand-in for LVBridgeSharedMem, the shared-memory link between the virtual device
// (LVBridge) and the outside simulation program that feeds it signals. That program is absent:
// here the block is a named memory-mapped block, seen by every link of every domain and process
// on this machine, four doubles per input.
using System.IO.MemoryMappedFiles;

namespace LVBridge
{
    internal class LVBridgeSharedMem
    {
        private const int INPUTS = 32;
        private MemoryMappedFile block;
        private MemoryMappedViewAccessor view;

        public void ConnectToShareMem()
        {
            block = MemoryMappedFile.CreateOrOpen("LVBridgeSharedMem", INPUTS * 4 * sizeof(double));
            view = block.CreateViewAccessor();
        }

        public void Disconnect()
        {
            view.Dispose();
            block.Dispose();
        }

        /// <summary>
        /// Copies amplitude, frequency, phase and DC of the input into values.
        /// </summary>
        public unsafe void GetData(int input, double* values)
        {
            for (int i = 0; i < 4; i++)
                values[i] = view.ReadDouble((input * 4 + i) * sizeof(double));
        }

        /// <summary>
        /// Takes the values in the order LVBridge writes them: amplitude, frequency, DC, phase.
        /// </summary>
        public void SetData(int input, double amplitude, double frequency, double dc, double phase)
        {
            double[] values = { amplitude, frequency, phase, dc };
            view.WriteArray(input * 4 * sizeof(double), values, 0, 4);
        }
    }
}
