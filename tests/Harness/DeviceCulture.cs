using System;
using System.Globalization;

namespace Casino.Tests
{
    /// <summary>
    /// The device's culture (e.g. de-DE, whose decimal separator is a comma) for the program run inside it: the
    /// program runs on the test's thread, so the thread's culture is set, and put back when disposed.
    /// </summary>
    public sealed class DeviceCulture : IDisposable
    {
        readonly CultureInfo before = CultureInfo.CurrentCulture;

        public DeviceCulture(string name)
        {
            CultureInfo.CurrentCulture = new CultureInfo(name);
        }

        public void Dispose()
        {
            CultureInfo.CurrentCulture = before;
        }
    }
}
