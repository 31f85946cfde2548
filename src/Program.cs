/*
 * Scans for Bluetooth LE advertisements and, when run with "list", waits a delay, then prints each
 * device address seen with its advertised name. Building Program starts the watcher, whose handler
 * fills the shared static table from callback threads while Main sleeps. Both sides lock SyncRoot.
 */
using System;

using Windows.Devices.Bluetooth.Advertisement;
using System.Runtime.InteropServices.WindowsRuntime;
using System.Threading;
using System.Linq;

namespace ConsoleApplication1
{
    class Program
    {
        /// <summary>
        /// Maps a 12-digit hex address to its stored local name, which may be empty.
        /// </summary>
        private static System.Collections.Hashtable ble_list = new System.Collections.Hashtable();

        static void Main(string[] args)
        {
            Program p = new Program();

            if(args.Count() > 0 && (args[0] == "list"))
            {
                // Delay is in milliseconds, so "list 5000" scans for five seconds.
                int delay = 3000;

                if (args.Count() > 1)
                {
                    delay = System.Convert.ToInt32(args[1]);
                }
 
                Thread.Sleep(delay);

                // Holding the lock stops the handler from adding entries while the keys are being
                // enumerated.
                lock (ble_list.SyncRoot)
                {
                    foreach (string addr in ble_list.Keys)
                    {
                        System.Console.WriteLine("{0}: {1}", addr, ble_list[addr]);
                    }
                }
            }
        }

        public Program()
        {
            var watcher = new BluetoothLEAdvertisementWatcher();
            // Active scanning also requests scan responses, which can carry the local name.
            watcher.ScanningMode = BluetoothLEScanningMode.Active;

            watcher.Received += OnAdvertisementReceived;
            watcher.Start();
        }

        private void OnAdvertisementReceived(BluetoothLEAdvertisementWatcher watcher,
            BluetoothLEAdvertisementReceivedEventArgs eventArgs)
        {
            lock (ble_list.SyncRoot)
            {
                // Keyed by address, so repeat advertisements overwrite; the last LocalName wins, but
                // a packet without a name keeps the name already stored.
                string addr = eventArgs.BluetoothAddress.ToString("X12");
                if (eventArgs.Advertisement.LocalName != "" || !ble_list.ContainsKey(addr))
                {
                    ble_list[addr] = eventArgs.Advertisement.LocalName;
                }
            }
        }
    }
}
