/*
 * Holds the four licence values an installer UI binds to, plus masked copies of the two codes, and
 * moves them to and from a small text file. Each public setter stores its value and raises a
 * property-change notification; the non-masked setters also fire LicenseDetailsUpdated. Setting a
 * code also recomputes its masked copy. ReadLicenseDetails fills the fields directly and then
 * raises every notification at once, and WriteLicenseDetails writes the same line layout the
 * reader expects. Both log failures through the bootstrapper engine and report them in a message
 * box instead of throwing.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using Ralnelix.Rc2dSuite.Installer.UI;

namespace Ralnelix.Rc2dSuite.Installer.UI.ViewModel
{
    public class LicenseDetails : Mvvm.BindableBase
    {
        private string _companyName;
        private string _companyReferenceNumber;
        private string _licenseCode;
        private string _authorisationCode;

        /// <summary>
        /// Masked forms shown in place of the codes; empty when the code does not have the expected
        /// length.
        /// </summary>
        private string _licenseCodeRedacted;
        private string _authorisationCodeRedacted;

        public string LicenseSheet { get; set; }
        /// <summary>
        /// Initialised with an empty handler, so the event always has at least one subscriber.
        /// </summary>
        public event EventHandler LicenseDetailsUpdated = delegate { };

        public string CompanyName
        {
            get => _companyName;
            set
            {
                _companyName = value;
                OnPropertyChanged(() => CompanyName);
                LicenseDetailsUpdated?.Invoke(this, null);
            }
        }

        public string CompanyReferenceNumber
        {
            get => _companyReferenceNumber;
            set
            {
                _companyReferenceNumber = value;
                OnPropertyChanged(() => CompanyReferenceNumber);
                LicenseDetailsUpdated?.Invoke(this, null);
            }
        }

        public string LicenseCode
        {
            get => _licenseCode;
            // The masked copy is computed from the newly stored code, so it always follows the
            // latest raw value.
            set { SetLicenseCode(value); SetLicenseCodeRedacted(RedactLicenseCode(LicenseCode)); }
        }

        public string AuthorisationCode
        {
            get => _authorisationCode;
            set { SetAuthorisationCode(value); SetAuthorisationCodeRedacted(RedactAuthorisationCode(AuthorisationCode));  }
        }

        public string LicenseCodeRedacted
        {
            get => _licenseCodeRedacted;
            // Stores the same text in both the masked field and the raw code, with no masking
            // applied; the raw setter also fires LicenseDetailsUpdated.
            set { SetLicenseCodeRedacted(value); SetLicenseCode(value); }
        }

        public string AuthorisationCodeRedacted
        {
            get => _authorisationCodeRedacted;
            set { SetAuthorisationCodeRedacted(value); SetAuthorisationCode(value);  }
        }

        public void ReadLicenseDetails(string fileName, InstallerUiBootstrapper bootStrapperEngine)
        {
            try
            {
                using (var sr = new StreamReader(fileName))
                {
                    var line1 = sr.ReadLine();

                    // The first line is treated as a header and skipped when it is blank or
                    // matches the marker WriteLicenseDetails writes, ignoring case. Otherwise it
                    // is taken as the company name, so files without the header still load.
                    var companyName = string.IsNullOrWhiteSpace(line1) || line1.Equals("<1<2<3<AUTO FILL RALNELIX LICENCE DETAILS FILE>3>2>1>", StringComparison.InvariantCultureIgnoreCase)
                        ? sr.ReadLine()
                        : line1;

                    var companyRefNo = sr.ReadLine();
                    var licenceCode = sr.ReadLine();
                    var authCode = sr.ReadLine();

                    // Validation runs before any field is touched, so a short or partly blank file
                    // leaves the current details unchanged; ReadLine returns null past the end of
                    // the file, which counts as blank.
                    if (string.IsNullOrWhiteSpace(companyName) ||
                        string.IsNullOrWhiteSpace(companyRefNo) ||
                        string.IsNullOrWhiteSpace(licenceCode) ||
                        string.IsNullOrWhiteSpace(authCode))
                    {
                        throw new ApplicationException("Invalid Licence Sheet file to import.");
                    }

                    // Fields are assigned directly rather than through the setters, so the update
                    // event fires once below instead of once per value.
                    _companyName = companyName;
                    _companyReferenceNumber = companyRefNo;
                    _licenseCode = licenceCode;
                    _authorisationCode = authCode;
                    _licenseCodeRedacted = RedactLicenseCode(licenceCode);
                    _authorisationCodeRedacted = RedactAuthorisationCode(authCode);
                }

                LicenseDetailsUpdated?.Invoke(this, null);

                OnPropertyChanged(() => CompanyName);
                OnPropertyChanged(() => CompanyReferenceNumber);
                OnPropertyChanged(() => LicenseCode);
                OnPropertyChanged(() => AuthorisationCode);
                OnPropertyChanged(() => LicenseCodeRedacted);
                OnPropertyChanged(() => AuthorisationCodeRedacted);
            }
            catch (Exception e)
            {
                // Any failure, including a missing or unreadable file, is logged in full and shown
                // as an invalid licence sheet; nothing is rethrown.
                bootStrapperEngine.Engine.Log(LogLevel.Error, e.ToString());
                MessageBox.Show(Resources.InvalidLicenceSheetFile, MainWindowViewModel.InstallerOrUpdaterTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        public void WriteLicenseDetails(string fileName, InstallerUiBootstrapper bootStrapperEngine)
        {
            try
            {
                // All four raw values must be non-blank; the masked copies are never written.
                if (string.IsNullOrWhiteSpace(_companyName) ||
                    string.IsNullOrWhiteSpace(_companyReferenceNumber) ||
                    string.IsNullOrWhiteSpace(_licenseCode) ||
                    string.IsNullOrWhiteSpace(_authorisationCode))
                {
                    throw new ApplicationException("Incomplete Licence Sheet details to export.");
                }

                using (var sw = new StreamWriter(fileName))
                {
                    // Header line first, then one value per line in the order ReadLicenseDetails
                    // reads them.
                    sw.WriteLine("<1<2<3<AUTO FILL RALNELIX LICENCE DETAILS FILE>3>2>1>");
                    sw.WriteLine(_companyName);
                    sw.WriteLine(_companyReferenceNumber);
                    sw.WriteLine(_licenseCode);
                    sw.WriteLine(_authorisationCode);
                }

                MessageBox.Show(Resources.ExportMessageSuccess, MainWindowViewModel.InstallerOrUpdaterTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception e)
            {
                // Write failures such as an inaccessible path also land here and show the
                // incomplete-details message.
                bootStrapperEngine.Engine.Log(LogLevel.Error, e.ToString());
                MessageBox.Show(Resources.IncompleteLicenseSheetDetails, MainWindowViewModel.InstallerOrUpdaterTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private static string RedactLicenseCode(string licenseCode)
        {
            // Hyphens are removed before the length check. For example, six hyphen-separated
            // groups of four give 24 characters, which are returned as 20 X characters followed by
            // the last four.
            licenseCode = licenseCode.Replace("-", string.Empty).Trim();

            if (string.IsNullOrWhiteSpace(licenseCode) || licenseCode.Length != 24)
            {
                return string.Empty;
            }

            return new string('X', 20) + licenseCode.Substring(20);
        }

        private static string RedactAuthorisationCode(string authorisationCode)
        {
            // Same scheme with 16 characters: the first 12 become X and the last 4 stay; any other
            // length yields an empty string.
            authorisationCode = authorisationCode.Replace("-", string.Empty).Trim();

            if (string.IsNullOrWhiteSpace(authorisationCode) || authorisationCode.Length != 16)
            {
                return string.Empty;
            }

            return new string('X', 12) + authorisationCode.Substring(12);
        }

        private void SetLicenseCode(string value)
        {
            _licenseCode = value;
            OnPropertyChanged(() => LicenseCode);
            LicenseDetailsUpdated?.Invoke(this, null);
        }

        private void SetAuthorisationCode(string value)
        {
            _authorisationCode = value;
            OnPropertyChanged(() => AuthorisationCode);
            LicenseDetailsUpdated?.Invoke(this, null);
        }

        /// <summary>
        /// Unlike the raw-code setters, this raises only the property notification, not
        /// LicenseDetailsUpdated.
        /// </summary>
        private void SetLicenseCodeRedacted(string value)
        {
            _licenseCodeRedacted = value;
            OnPropertyChanged(() => LicenseCodeRedacted);
        }

        private void SetAuthorisationCodeRedacted(string value)
        {
            _authorisationCodeRedacted = value;
            OnPropertyChanged(() => AuthorisationCodeRedacted);
        }
    }
}
