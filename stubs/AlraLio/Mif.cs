// Stand-in for the program's MIF utilities: the reader of MIF files.
using System;
using System.IO;

namespace AlraLio.Utility.Mif
{
    /// <summary>
    /// A MIF file is plain text: a first line "Customer=name", then one line a colour,
    /// "standard name=reflectances", the values separated by spaces. Blank lines are skipped.
    /// </summary>
    public class MifTextReaderParser
    {
        private const string CUSTOMER_FIELD = "Customer=";
        private readonly StreamReader m_reader;
        private string m_customer;

        public MifTextReaderParser(StreamReader reader)
        {
            m_reader = reader;
        }

        /// <summary>
        /// Reads the header.
        /// </summary>
        public void Initialize()
        {
            string header = m_reader.ReadLine();
            if (header == null || !header.StartsWith(CUSTOMER_FIELD))
                throw new FormatException("A MIF file starts with the line " + CUSTOMER_FIELD + "name.");
            m_customer = header.Substring(CUSTOMER_FIELD.Length).Trim();
        }

        public string GetCustomerComp()
        {
            return m_customer;
        }

        /// <summary>
        /// Reads the next colour; null at the end of the file.
        /// </summary>
        public MifRecord GetNextRecord()
        {
            string line;
            do
            {
                line = m_reader.ReadLine();
            } while (line != null && line.Trim().Length == 0);
            if (line == null)
                return null;

            int iSeparator = line.LastIndexOf('=');
            if (iSeparator < 0)
                throw new FormatException("A MIF colour line is \"standard name=reflectances\": " + line);
            return new MifRecord(line.Substring(0, iSeparator).Trim(), ColorXml.ParseValues(line.Substring(iSeparator + 1)));
        }
    }

    /// <summary>
    /// One colour of a MIF file.
    /// </summary>
    public class MifRecord
    {
        private readonly string m_standardName;
        private readonly double[] m_measurement;

        public MifRecord(string standardName, double[] measurement)
        {
            m_standardName = standardName;
            m_measurement = measurement;
        }

        public string GetStandardName()
        {
            return m_standardName;
        }

        /// <summary>
        /// The reflectances.
        /// </summary>
        public double[] GetMeasurement()
        {
            return m_measurement;
        }
    }
}
