// Stand-in for Microsoft.Phone.Shell.PhoneApplicationService: only its State dictionary, which on
// the phone survives a tombstone and here lives for the process.
using System.Collections.Generic;

namespace Microsoft.Phone.Shell
{
    public class PhoneApplicationService
    {
        public static PhoneApplicationService Current { get; } = new PhoneApplicationService();

        public IDictionary<string, object> State { get; } = new Dictionary<string, object>();
    }
}
