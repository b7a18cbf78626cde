/*
 * XML-serializable serial port settings whose defaults apply whenever an element is missing from
 * the XML: port NONE, 9600 baud, 8 data bits, one stop bit and default parity.
 */
using System;
using System.Xml.Serialization;
using System.IO.Ports;

namespace FaceRecognition
{
    [Serializable, XmlRoot("PortData")]
    public class PortData
    {
        string portName = "NONE";
        /// <summary>
        /// Left at default(Parity), which is Parity.None in System.IO.Ports.
        /// </summary>
        Parity parity;
        int baudRate = 9600;
        int dataBits = 8;
        StopBits stopBits = StopBits.One; 
        
        /// <summary>
        /// Element names are fixed by these attributes, so renaming a property alone keeps existing
        /// files readable.
        /// </summary>
        [XmlElement("PortName")]
        public string PortName
        {
            get { return portName; }
            set {portName = value; }
        }
        [XmlElement("BaudRate")]
        public int BaudRate
        {
            get { return baudRate; }
            set { baudRate = value; }
        }
        [XmlElement("Parity")]
        public Parity Parity
        {
            get { return parity; }
            set { parity = value; }
        }
        [XmlElement("DataBits")]
        public int DataBits
        {
            get { return dataBits; }
            set { dataBits = value; }
        }
        [XmlElement("StopBits")]
        public StopBits StopBits
        {
            get { return stopBits; }
            set { stopBits = value; }
        }
    }
}
