// Stand-in for the designer program's kernel (the real one can't be had): page files and exported HTML/CSS, over a file.
using System;
using System.IO;

namespace KernFileIO
{
    public class KernFileIO : IDisposable
    {
        private StreamWriter m_writer;
        private StreamReader m_reader;

        public KernFileIO(string path, bool write)
        {
            if (write)
                m_writer = new StreamWriter(path);
            else
                m_reader = new StreamReader(path);
        }

        public void WriteString(string s)
        {
            m_writer.WriteLine(s);
        }

        //Reads back one string that WriteString wrote, null at the end of the file
        public void LoadStringW(ref string s)
        {
            s = m_reader.ReadLine();
        }

        public void Dispose()
        {
            if (m_writer != null)
                m_writer.Dispose();
            if (m_reader != null)
                m_reader.Dispose();
        }
    }
}
