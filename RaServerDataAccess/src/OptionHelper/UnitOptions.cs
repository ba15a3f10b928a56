/*
 * Looks up input names in a unit's '¤'-separated option text, where an entry such as
 * sInput[0].bName=Door holds the name of input 0.
 */
using System.Globalization;
using System.Linq;

namespace DaldaLia.M5.RaServerDataAccess.OptionHelper
{
    public static class UnitOptions
    {
        public static string GetUnitInputName(int inputNumber, string optionString)
        {
            // Takes the first entry whose text starts with the key and returns what follows its
            // first '='; if nothing matches, it returns an empty string.
            var inputName = optionString.Split(new[] { '¤' }).ToList().Find(row => row.StartsWith("sInput[" + inputNumber.ToString(CultureInfo.InvariantCulture) + "].bName"));

            string returnValue = "";
            if (inputName != null)
                returnValue = inputName.Split(new[] { '=' })[1] ?? "";
            return returnValue;
        }

        /// <summary>
        ///     Parses the optionString to find the name for the given inputNumber.
        /// </summary>
        /// <returns>The name of the input, or returns defaultValue if no name was defined.</returns>
        public static string GetUnitInputName(int? inputNumber, string optionString, string defaultValue)
        {
            // inputNumber is 1-based here, so 3 looks up sInput[2].bName, and a null number
            // searches for sInput[].bName. A missing or empty name gives defaultValue.
            var inputName = optionString.Split(new[] { '¤' }).ToList().Find(row => row.StartsWith("sInput[" + (inputNumber - 1) + "].bName"));

            string returnValue;
            if (inputName != null)
            {
                returnValue = inputName.Split(new[] { '=' })[1] ?? "";
                if (returnValue.Length == 0)
                {
                    returnValue = defaultValue;
                }
            }
            else
            {
                returnValue = defaultValue;
            }

            return returnValue;
        }
    }
}
