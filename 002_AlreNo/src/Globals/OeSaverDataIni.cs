/*
 * Base for data objects that read and write themselves through the INI writer and reader; each
 * subclass supplies Write, Read and a blank instance. CreateSaverDataClone writes this object to a
 * string and reads that string into a fresh instance, so a field survives cloning only if both
 * Write and Read handle it.
 */
using System;
using AlreNo.Collections;
using AlreNo.Core;
using AlreNo.Globals;
using AlreNo.Utils;

namespace AlreNo.Globals
{
    public abstract class OeSaverDataIni
    {
        public abstract void Write(OeIniWriter writer);
        public abstract void Read(OeIniReader reader);
        public abstract OeSaverDataIni CreateNewInstance();

        public string WriteToString()
        {
            OeIniWriter writer = new OeIniWriter();
            Write(writer);
            return writer.GetWriterString();
        }

        public void ReadFromString(String value)
        {
            OeIniReader reader = new OeIniReader(value);
            Read(reader);
        }

        public OeSaverDataIni CreateSaverDataClone()
        {
            OeSaverDataIni newGuy = CreateNewInstance();
            string str = WriteToString();
            newGuy.ReadFromString(str);
            return newGuy;
        }
    }
}
