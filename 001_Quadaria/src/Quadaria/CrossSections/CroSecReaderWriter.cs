/*
 * Reads cross sections from a binary stream. It reads a 32-bit count, then for each section four
 * strings: a shape code, family, name and country. The code picks the concrete class, and the
 * class then reads its own data through CroSec.read. Sections are built with no colour or
 * material.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Quadaria.CrossSections
{
    /// <summary>
    /// Reads binary cross section tables: a count, then per section shape, family, name, country and CroSec.read data.
    /// </summary>
    public static class CroSecReaderWriter
    {
        public static List<CroSec> read(BinaryReader reader)
        {
            int n = reader.ReadInt32();
            var crosecs = new List<CroSec>(n);
            for (int i = 0; i < n; ++i)
            {
                // C# evaluates these declarators left to right, so the strings are taken in stream
                // order.
                string shape = reader.ReadString(), family = reader.ReadString(), name = reader.ReadString(), country = reader.ReadString();
                CroSec cs;
                switch (shape)
                {
                    case "I": cs = new CroSec_I(family, name, country, null, null); break;
                    case "T": cs = new CroSec_T(family, name, country, null, null); break;
                    case "[]": cs = new CroSec_Box(family, name, country, null, null); break;
                    case "V": cs = new CroSec_Trapezoid(family, name, country, null, null); break;
                    case "O": cs = new CroSec_Circle(family, name, country, null, null); break;
                    // An unknown code aborts the whole read, and the sections already read are not
                    // returned.
                    default: throw new Exception("Unknown cross section shape '" + shape + "'.");
                }
                cs.read(reader);
                cs.AddElemId(string.Empty);
                crosecs.Add(cs);
            }
            return crosecs;
        }
    }
}
