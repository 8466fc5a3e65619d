/*
 * Checks LicenseDetails in two ways: importing a licence sheet from a text file with or without
 * its marker header line, and the masking that the code setters apply. The sheet's data lines are
 * read in order as company name, reference number, licence code and authorisation code.
 */
using System.IO;
using System.Linq;
using Ralnelix.Rc2dSuite.Installer.UI.ViewModel;
using Xunit;

namespace Ralnelix.Rc2dSuite.Installer.UI.Tests
{
    public class LicenseDetailsTests
    {
        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void ImportsALicenceSheetWithOrWithoutItsHeaderLine(bool withHeader)
        {
            var fileName = Path.GetTempFileName();
            var header = withHeader ? new[] { "<1<2<3<AUTO FILL RALNELIX LICENCE DETAILS FILE>3>2>1>" } : new string[0];
            File.WriteAllLines(fileName, header.Concat(new[] { "Company", "Reference", "1111-2222-3333-4444-5555-6666", "7777-8888-9999-0000" }));
            var details = new LicenseDetails();
            var updates = 0;
            details.LicenseDetailsUpdated += (sender, e) => updates++;

            details.ReadLicenseDetails(fileName, null);

            // The temp file is deleted before the asserts, so a failing assert does not leave it
            // behind.
            File.Delete(fileName);
            Assert.Equal("Company", details.CompanyName);
            Assert.Equal("Reference", details.CompanyReferenceNumber);
            Assert.Equal("1111-2222-3333-4444-5555-6666", details.LicenseCode);
            Assert.Equal("7777-8888-9999-0000", details.AuthorisationCode);
            // Dashes are dropped and every remaining character except the last four becomes X. The
            // 24 digits of the licence code give 20 X plus 6666, and the 16 digits of the
            // authorisation code give 12 X plus 0000.
            Assert.Equal("XXXXXXXXXXXXXXXXXXXX6666", details.LicenseCodeRedacted);
            Assert.Equal("XXXXXXXXXXXX0000", details.AuthorisationCodeRedacted);
            // One import raises LicenseDetailsUpdated exactly once, not once per field.
            Assert.Equal(1, updates);
        }

        [Fact]
        public void TheCodeSettersMaskAllButTheLastFourCharactersOfACodeOfTheRightLength()
        {
            var details = new LicenseDetails
            {
                LicenseCode = "1111-2222-3333-4444-5555-6666",
                AuthorisationCode = "7777888899990000"
            };

            Assert.Equal("XXXXXXXXXXXXXXXXXXXX6666", details.LicenseCodeRedacted);
            Assert.Equal("XXXXXXXXXXXX0000", details.AuthorisationCodeRedacted);

            // Too few digits (8) or too many (17) leave the redacted form empty.
            details.LicenseCode = "1111-2222";
            details.AuthorisationCode = "7777-8888-9999-00001";

            Assert.Equal(string.Empty, details.LicenseCodeRedacted);
            Assert.Equal(string.Empty, details.AuthorisationCodeRedacted);

            // Setting a redacted property writes the typed text straight through to the underlying
            // code.
            details.LicenseCodeRedacted = "typed";

            Assert.Equal("typed", details.LicenseCode);
        }
    }
}
