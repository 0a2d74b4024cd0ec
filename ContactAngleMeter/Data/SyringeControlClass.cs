/*
 * Talks to a pump over a serial port using single-byte commands. Settings are stored as text and
 * only parsed into the port by OpenPort, which then runs the Init handshake. Init,
 * SetForwardMovementMode and StartSendingData are synchronous: each byte written must be answered
 * with an expected byte before the next one goes out. StartMoving and Home instead write one byte
 * and leave the reply to comPort_DataReceived, which uses op to decide how to treat it.
 */
using System;
using System.IO.Ports;
using System.Windows.Forms;

namespace ContactAngleMeter.Data
{
    class SyringeControlClass
    {
        /// <summary>
        /// Milliseconds for both reads and writes; a handshake step waits at most this long for its
        /// reply before Read throws TimeoutException.
        /// </summary>
        public const int TimeOut = 500;

        private string _baudRate = string.Empty;
        private string _parity = string.Empty;
        private string _stopBits = string.Empty;
        private string _dataBits = string.Empty;
        private string _portName = string.Empty;

        private enum OperationMode
        {
            None,
            Init,
            SendingData,
            MovingBackHome,
            MovingForward,
            Stopped
        }
        /// <summary>
        /// Records what the pump was last told to do; only comPort_DataReceived reads it, to
        /// interpret an asynchronous reply.
        /// </summary>
        private OperationMode op = OperationMode.None;

        /// <summary>
        /// Each inner pair is {byte to send, byte the pump must answer}; SendDataWithResponse
        /// writes the first and compares the reply with the second.
        /// </summary>
        public byte[][] InitArray = {
                                         new byte[] { 0x05, 0x0A }
                                    };

        /// <summary>
        /// Same pair layout as InitArray; the three steps go out in order, and the sequence stops
        /// at the first mismatched reply.
        /// </summary>
        public byte[][] StartForwardMovementArray = {
                                                        new byte[] {0x23, 0x46 },
                                                        new byte[] {0x01, 0x28},
                                                        new byte[] {0x0A, 0x14}
                                                    };

        public string BaudRate
        {
            get { return _baudRate; }
            set { _baudRate = value; }
        }
        public string Parity
        {
            get { return _parity; }
            set { _parity = value; }
        }
        public string StopBits
        {
            get { return _stopBits; }
            set { _stopBits = value; }
        }
        public string DataBits
        {
            get { return _dataBits; }
            set { _dataBits = value; }
        }
        public string PortName
        {
            get { return _portName; }
            set { _portName = value; }
        }

        SerialPort port;
        public SyringeControlClass(string baud, string par, string sBits, string dBits, string name)
        {
            SetData(baud, par, sBits, dBits, name);
        }

        public SyringeControlClass()
        {
            //
            // using the default case, a working configuration of 
            // SyringePump + Contact Angle Meter is used to
            // determine the preset parameters
            // 
            string baud = "19200";
            // Parity and StopBits go through Enum.Parse, so "0" becomes Parity.None and "1"
            // becomes StopBits.One; the serial port rejects StopBits.None.
            string par = "0";
            string sBits = "1";
            string dBits = "8";
            string name = "COM1";

            SetData(baud, par, sBits, dBits, name);
        }

        /// <summary>
        /// Builds a fresh, unopened SerialPort and only stores the settings; nothing is validated
        /// here, so a bad value shows up later as OpenPort returning false.
        /// </summary>
        private void SetData(string baud, string par, string sBits, string dBits, string name)
        {
            port = new SerialPort();

            BaudRate = baud;
            Parity = par;
            StopBits = sBits;
            DataBits = dBits;
            PortName = name;
            port.ReadTimeout = TimeOut;
            port.WriteTimeout = TimeOut;
        }

        public bool OpenPort()
        {
            try
            {
                // PortName cannot be changed on an open SerialPort, so an open port is closed
                // before the settings are reapplied.
                if (port.IsOpen)
                    port.Close();

                port.BaudRate = int.Parse(BaudRate);
                port.DataBits = int.Parse(DataBits);
                // Enum.Parse also accepts member names such as "Two" or "Even"; non-numeric text
                // that names no member throws, and the catch below turns that into false.
                port.StopBits = (StopBits)Enum.Parse(typeof(StopBits), StopBits);
                port.Parity = (Parity)Enum.Parse(typeof(Parity), Parity);
                port.PortName = PortName;
                port.Open();

                // Any exception from parsing, opening or the handshake turns into false, and a
                // failed handshake closes the port again.
                if (!Init())
                {
                    port.Close();
                    return false;
                }
                return true;
            }
            catch (Exception)
            {
                if (port.IsOpen)
                    port.Close();
                return false;
            }
        }

        /// <summary>
        /// ReSetting Homing position
        /// </summary>
        /// 
        public bool Init()
        {
            op = OperationMode.Init;

            // Returns false at the first reply that does not match; a reply that never arrives
            // throws TimeoutException from Read instead.
            for (int i = 0; i < InitArray.Length; i++)
            {
                if (!SendDataWithResponse(InitArray[i]))
                    return false;
            }
            return true;
        }
        
        public bool SetForwardMovementMode()
        {
            for (int i = 0; i < StartForwardMovementArray.Length; i++)
            {
                if (!SendDataWithResponse(StartForwardMovementArray[i]))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// SPEED PARAMETERS
        ///             Motor Specs
        /// 1.8 degree / step (200 steps / turn)
        /// 100 microsteps per step
        /// 
        ///             Tweakable vary from min to max
        /// Prescaler :  1 to 65536
        /// Speed :      30 to 65536
        /// 
        /// 
        /// TDSP   = 65536 - (2,500,000 / Resolution / Speed)
        ///  
        /// Resolution = (1,600 / Prescaler)
        /// Duration = rotation * 40,000(not considering Microstepping)
        /// 
        /// </summary>
        public bool StartSendingData(double TDSP, double DurationData, double Prescaler)
        {
            // Stops at the first step the pump does not acknowledge and returns false, so the
            // caller does not start moving with missing parameters.
            if (!SetForwardMovementMode())
                return false;
 
            op = OperationMode.SendingData;
            
            // currentCmd numbers the eight steps 0x01 to 0x08, and the pump must answer each with
            // that number, so the order is fixed: TDSP high, TDSP low, four duration bytes from
            // most to least significant, then prescaler high and low.
            byte currentCmd = 0x01;

            byte[] dummyArray = new byte[2];
            // The byte cast drops the fraction. For example, with TDSP = 1000, 1000 / 256 = 3.9
            // sends 3 here, and 1000 % 256 sends 232 next; 3 * 256 + 232 = 1000.
            dummyArray[0] = (byte)(TDSP / 256);
            dummyArray[1] = currentCmd++;
            if (!SendDataWithResponse(dummyArray))
                return false;

            dummyArray[0] = (byte)(TDSP % 256);
            dummyArray[1] = currentCmd++;
            if (!SendDataWithResponse(dummyArray))
                return false;

            // For example, a duration of 100000 splits as 100000 / 16777216 → 0, then 100000 /
            // 65536 → 1, then 34464 / 256 → 134, then 34464 % 256 → 160, and 65536 + 134 * 256 +
            // 160 = 100000.
            dummyArray[0] = (byte)(DurationData / (256 * 256 * 256));
            dummyArray[1] = currentCmd++;
            if (!SendDataWithResponse(dummyArray))
                return false;

            dummyArray[0] = (byte)((DurationData % (256 * 256 * 256)) / (256 * 256));
            dummyArray[1] = currentCmd++;
            if (!SendDataWithResponse(dummyArray))
                return false;

            dummyArray[0] = (byte)(((DurationData % (256 * 256 * 256)) % (256 * 256)) / 256);
            dummyArray[1] = currentCmd++;
            if (!SendDataWithResponse(dummyArray))
                return false;

            dummyArray[0] = (byte)(((DurationData % (256 * 256 * 256)) % (256 * 256)) % 256);
            dummyArray[1] = currentCmd++;
            if (!SendDataWithResponse(dummyArray))
                return false;

            dummyArray[0] = (byte)(Prescaler / 256);
            dummyArray[1] = currentCmd++;
            if (!SendDataWithResponse(dummyArray))
                return false;

            dummyArray[0] = (byte)(Prescaler % 256);
            dummyArray[1] = currentCmd++;
            if (!SendDataWithResponse(dummyArray))
                return false;
            return true;
        }
        public void StartMoving()
        {
            // The handler is attached before the command byte is written, so the reply cannot be
            // missed. Each StartMoving or Home call adds one subscription, and each processed
            // reply removes one.
            port.DataReceived += new SerialDataReceivedEventHandler(comPort_DataReceived);
            // Set Operating Mode
            op = OperationMode.MovingForward;

            byte[] dummyArray = new byte[1];
            awaitingResponse = true;
            dummyArray[0] = 0x0F;
            port.Write(dummyArray, 0, 1);
        }
        public void Stop()
        {
            byte[] dummyArray = new byte[1];
            dummyArray[0] = 0x14;
            port.Write(dummyArray, 0, 1);
            op = OperationMode.Stopped;
        }
        public void Home()
        {
            // Init's handshake is read synchronously by its blocking Read before the handler is
            // armed for the reply to the following 0x0F byte.
            Init();
            port.DataReceived += new SerialDataReceivedEventHandler(comPort_DataReceived);
            byte[] dummyArray = new byte[1];
            awaitingResponse = true;
            dummyArray[0] = 0x0F;
            port.Write(dummyArray, 0, 1);

            op = OperationMode.MovingBackHome;
        }

        public void SetPortNameValues(object obj)
        {
            // Names are appended without clearing the combo box, so a second call lists each port
            // again; obj must be a ComboBox or the cast throws.
            foreach (string s in SerialPort.GetPortNames())
            {
                ((ComboBox)obj).Items.Add(s);
            }
        }

        bool awaitingResponse = false;
        void comPort_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            // DataReceived runs on a thread-pool thread, so nothing here may throw: an exception
            // there would end the process.
            if (awaitingResponse && port.BytesToRead > 0)
            {
                // All waiting bytes are read at once but only the first is inspected; replies in
                // any other mode are consumed without effect.
                int bytes = port.BytesToRead;
                byte[] comBuffer = new byte[bytes];

                port.Read(comBuffer, 0, bytes);

                switch (op)
                {
                    case OperationMode.MovingForward:
                        if (comBuffer[0] == 0x1E) //Done
                        {
                        }
                        else if (comBuffer[0] == 0x23) // Limit reached: the pump has stopped
                        {
                            op = OperationMode.Stopped;
                        }
                        break;
                    case OperationMode.MovingBackHome:
                        if (comBuffer[0] == 0x1E) //Done
                        {
                        }
                        break;

                }
                awaitingResponse = false;
                port.DataReceived -= new SerialDataReceivedEventHandler(comPort_DataReceived);
            }
        }
        /// <summary>
        /// Only send[0] is transmitted; send[1] is never sent and is the byte the pump must return.
        /// A wrong reply gives false, while no reply makes Read throw TimeoutException after
        /// TimeOut.
        /// </summary>
        public bool SendDataWithResponse(byte[] send)
        {
            byte[] receiveData = new byte[1];
            port.Write(send, 0, 1);
            port.Read(receiveData, 0, 1);
            if (receiveData[0] != send[1])
            {
                return false;
            }
            return true;
        }
    }
}
