/*
 * Holds one station's name, code and city as three settable text properties.
 */
using System.Collections.Generic;

namespace RenreTix.List
{
    public class Kereta
    {
        public string NamaStation { get; set; }
        public string KodeStation { get; set; }
        public string KotaStation { get; set; }
    }

}
