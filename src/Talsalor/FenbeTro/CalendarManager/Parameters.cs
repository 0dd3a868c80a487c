/*
 * Converts native parameter data into managed collections. ParameterValues copies a native linked
 * list of values into a list of strings, and Parameters is a dictionary of such lists that
 * Module1.ReadParameters fills from a native property.
 */
namespace Talsalor.FenbeTro.CalendarManager
{
    public class ParameterValues : System.Collections.Generic.List<string>
    {
        unsafe public ParameterValues(DirectoryUtils.CParameterValues* ParameterValues)
        {
            // The node passed in is not read for a value; the walk starts at its Next.
            DirectoryUtils.CParameterValues* pParameterValue = ParameterValues->Next;

            while (pParameterValue != null) {
                DirectoryUtils.CParameterValues* pNextValue = pParameterValue;
                pParameterValue = pParameterValue->Next;
                string str = new string(pNextValue->Value);
                Add(str);
            }
        }

        public ParameterValues()
        {
        }
    }

    public class Parameters : System.Collections.Generic.Dictionary<string, ParameterValues>
    {
        public Parameters()
        {
        }

        /// <summary>
        /// Reads the parameters of a native property.
        /// </summary>
        internal unsafe Parameters(DirectoryUtils.CParameters* p)
        {
            Module1.ReadParameters(p, this);
        }
    }
}
