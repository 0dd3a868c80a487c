/*
 * Declares an empty public LoginUtils class with only a parameterless constructor and no
 * behaviour.
 */
using Talsalor.FenbeTro.MailUtil;
using System.Data.SqlClient;
using System.Runtime.CompilerServices;

namespace Talsalor.FenbeTro.MailCmn
{
    public class LoginUtils
    {
        #region Constructors
        public LoginUtils() { }
        #endregion
    }
}
