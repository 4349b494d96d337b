/*
 * Stores a trial-start record dated 61 days ago in the current user's registry, named by the
 * vendor string's hash in hex. It then checks that the license proxy refuses report activity for
 * that vendor, and it removes the record whether or not the assertion holds.
 */
using System;
using Microsoft.Win32;
using Xunit;

namespace ReportingPlus.Tests
{
    public class LicenseTests
    {
        [Fact]
        public void TrialStartedLongAgoIsNotAccepted()
        {
            string vendor = "LicenseTests.Expired";
            string name = vendor.GetHashCode().ToString("X");
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\velbeRo\CreativeEditor\Licenses"))
            {
                // The four bytes are a whole-day OLE Automation date; the int cast drops the time
                // of day before the 61 days are subtracted.
                key.SetValue(name, BitConverter.GetBytes((int)DateTime.UtcNow.ToOADate() - 61), RegistryValueKind.Binary);
            }
            try
            {
                Assert.NotEqual(LicenseProxy.LICENSE_ACCEPTED, LicenseProxy.LicenseInstance.NotifyActivity(vendor, LicenseProxy.DOCUMENT_REPORT));
            }
            finally
            {
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\velbeRo\CreativeEditor\Licenses"))
                {
                    // Passing false means cleanup does not throw if the value is already gone.
                    key.DeleteValue(name, false);
                }
            }
        }
    }
}
