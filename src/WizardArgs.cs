/*
 * The values that the installer's wizard steps share: every step reads and writes the same
 * DialogData, and the install step hands all of it to the update server.
 */
using System.Collections.Generic;

namespace UpdateServer
{
    public class WizardArgs
    {
        public Dictionary<string, string> DialogData = new Dictionary<string, string>();
    }
}
