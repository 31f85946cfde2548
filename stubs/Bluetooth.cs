// Stand-in for the Windows Bluetooth LE advertisement API and the radio behind it, a device this
// machine lacks. Start() reads advertisements from standard input on a background thread, one a
// line: `ADDRESS NAME`, the address in hex and the local name the rest of the line (may be empty).
using System;
using System.Threading;

namespace Windows.Devices.Bluetooth.Advertisement
{
    public enum BluetoothLEScanningMode
    {
        Active
    }

    public class BluetoothLEAdvertisement
    {
        public string LocalName { get; set; }
    }

    public class BluetoothLEAdvertisementReceivedEventArgs
    {
        public ulong BluetoothAddress { get; set; }
        public BluetoothLEAdvertisement Advertisement { get; set; }
    }

    public class BluetoothLEAdvertisementWatcher
    {
        public BluetoothLEScanningMode ScanningMode { get; set; }

        public event Action<BluetoothLEAdvertisementWatcher, BluetoothLEAdvertisementReceivedEventArgs> Received;

        public void Start()
        {
            var thread = new Thread(Listen);
            thread.IsBackground = true;
            thread.Start();
        }

        private void Listen()
        {
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (line == "")
                {
                    continue;
                }
                string[] parts = line.Split(' ', 2);
                var args = new BluetoothLEAdvertisementReceivedEventArgs();
                args.BluetoothAddress = Convert.ToUInt64(parts[0], 16);
                args.Advertisement = new BluetoothLEAdvertisement();
                args.Advertisement.LocalName = parts.Length > 1 ? parts[1] : "";
                Received?.Invoke(this, args);
            }
        }
    }
}
