using CaldeVan;
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Xunit;

namespace LorlaTor.Tests
{
    public class CaldeVanTests
    {
        [Fact]
        public void DataManagerSavesEachKindAndMergesALoadIntoWhatIsSet()
        {
            string file = Path.GetTempFileName();
            DataManager data = DataManager.Instance;
            // DataManager.Instance is one shared object, so it is cleared before any value is set.
            data.Clear();
            data.SetInt("count", 7);
            data.SetFloat("zoom", 1.5f);
            data.SetBool("dark", true);
            data.SetString("language", "en");
            data.Save(file);

            // Setting "count" to 1 and "kept" before Load shows what Load does: the saved 7
            // overwrites 1, while "kept", absent from the file, stays. So Load merges into the
            // current values instead of replacing them.
            data.Clear();
            data.SetString("kept", "yes");
            data.SetInt("count", 1);
            data.Load(file);

            Assert.Equal(7, data.GetInt("count"));
            Assert.Equal(1.5f, data.GetFloat("zoom"));
            Assert.True(data.GetBool("dark"));
            Assert.Equal("en", data.GetString("language"));
            Assert.Equal("yes", data.GetString("kept"));
            // A key never set reads as 0 from GetInt and as null from GetString, rather than
            // throwing.
            Assert.Equal(0, data.GetInt("unknown"));
            Assert.Null(data.GetString("unknown"));
        }

        [Fact]
        public void ALanguageWithoutAFileFallsBackToEnglish()
        {
            // "xx" has no language file, so lookups answer from English, and a key that English
            // lacks gives null.
            ApplicationLanguage.Load("xx");
            Assert.Equal("Sign in", ApplicationLanguage.GetValue("signIn"));
            Assert.Null(ApplicationLanguage.GetValue("noSuchKey"));
        }

        /// <summary>
        /// Only an absolute address with the http or https scheme passes: a bare host name, text
        /// with a space and ftp all fail.
        /// </summary>
        [Theory]
        [InlineData("http://example.com/a", true)]
        [InlineData("https://example.com", true)]
        [InlineData("ftp://example.com", false)]
        [InlineData("example.com", false)]
        [InlineData("two words", false)]
        public void OnlyAbsoluteHttpAddressesAreValid(string url, bool valid)
        {
            Assert.Equal(valid, WebUtility.IsURLValid(url));
        }

        [Fact]
        public void EncryptAndDecryptRoundTripWithASessionKey()
        {
            string key = SecurityUtility.GetKeyWithPinCode("0123456789abcdef0123456789abcdef", "123456");
            Assert.Equal(32, key.Length);
            // The ä checks that text outside ASCII survives the round trip. The cipher text must
            // be lowercase hex digits only.
            string secret = SecurityUtility.Encrypt("https://example.com/ä", key);
            Assert.Matches("^[0-9a-f]+$", secret);
            Assert.Equal("https://example.com/ä", SecurityUtility.Decrypt(secret, key));
            // Decrypting with a key made from other inputs gives an empty string rather than an
            // exception.
            Assert.Equal(string.Empty, SecurityUtility.Decrypt(secret, SecurityUtility.GetKeyWithPinCode("other", "000000")));
        }

        [Fact]
        public async Task TheRightPasscodeOpensASessionAndARefusedOneLeavesIt()
        {
            // The session key is 32 characters and starts with the passcode. Of the two tabs, the
            // second is selected and the first cannot be closed.
            await Fixture.SignIn("123456");
            PasscodeResult session = User.PasscodeResult;
            Assert.Equal(32, session.Key.Length);
            Assert.StartsWith("123456", session.Key);
            Assert.Equal(2, session.Tabs.Count);
            Assert.True(session.Tabs[1].Selected);
            Assert.False(session.Tabs[0].CanClose);

            // A wrong passcode returns false and leaves PasscodeResult as the very same object, so
            // a refused sign-in does not replace the session.
            Assert.False(await User.SignIn("999999"));
            Assert.Same(session, User.PasscodeResult);
        }

        [Fact]
        public async Task AnUploadEventReachesTheServerWithTheFilesNameSizeAndHash()
        {
            await Fixture.SignIn();
            string file = Path.Combine(Fixture.Folder, "upload.txt");
            File.WriteAllText(file, "hello");
            // The call is not awaited, so the test polls the recorded events until an upload line
            // appears and then checks the last one. The size is 5 because "hello" is five bytes.
            Log.RegisterUploadEvent("http://127.0.0.1/upload", file);

            await Fixture.Until(() => Fixture.Events().Any(l => l.Contains("\"upload\"")));
            string line = Fixture.Events().Last(l => l.Contains("\"upload\""));
            Assert.Contains("\"file_name\":\"upload.txt\"", line);
            Assert.Contains("\"file_size\":\"5\"", line);
            Assert.Contains("\"file_hash\":\"5d41402abc4b2a76b9719d911017c592\"", line);

            // A file gone before its event fails the event's task, not the caller's thread.
            await Assert.ThrowsAsync<FileNotFoundException>(() => Log.RegisterUploadEvent("http://127.0.0.1/upload", Path.Combine(Fixture.Folder, "gone.txt")));
        }

        [Fact]
        public async Task APagesFaviconIsFoundByItsIconLinkRelativeToThePage()
        {
            // The page is on its own port, and a link without rel comes before the icon's.
            System.Net.HttpListener listener = new System.Net.HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:18766/");
            listener.Start();
            MemoryStream png = new MemoryStream();
            // A 3 by 2 bitmap, so its size tells the served icon apart from any other image.
            new Bitmap(3, 2).Save(png, ImageFormat.Png);
            _ = Task.Run(async () =>
            {
                while (listener.IsListening)
                {
                    System.Net.HttpListenerContext context = await listener.GetContextAsync();
                    string path = context.Request.Url.AbsolutePath;
                    bool page = path == "/site/page";
                    // Only /site/page and /site/icon.png answer 200. So the icon is found only if
                    // icon.png is resolved against the page's folder and the link without rel is
                    // passed over; any other path gets the image bytes with 404.
                    byte[] data = page ? Encoding.UTF8.GetBytes("<html><head><link href=\"style.css\"><link rel=\"icon\" href=\"icon.png\"></head></html>") : png.ToArray();
                    context.Response.StatusCode = page || path == "/site/icon.png" ? 200 : 404;
                    context.Response.ContentType = page ? "text/html" : "image/png";
                    if (context.Request.HttpMethod != "HEAD")
                        context.Response.OutputStream.Write(data, 0, data.Length);
                    context.Response.Close();
                }
            });
            try
            {
                Image icon = await WebUtility.GetFavIcon("http://127.0.0.1:18766/site/page");
                Assert.Equal(new Size(3, 2), icon.Size);
            }
            finally
            {
                listener.Stop();
            }
        }

        [Fact]
        public void DeviceHelperKeepsStorageAndTheListedKindsOfDevice()
        {
            // Of four entities, a USB stick, a smart card reader on USB, an input device on USB
            // and an internal SCSI disk, only the stick and the reader are expected. The input
            // device and the non-USB disk must be dropped.
            string folder = Fixture.Wmi("Win32_PnPEntity");
            File.WriteAllText(Path.Combine(folder, "stick"), "DeviceID=USBSTOR\\DISK&VEN_X\\1\nPNPDeviceID=USBSTOR\\DISK&VEN_X\\1\nDescription=Stick\nName=USB Stick");
            File.WriteAllText(Path.Combine(folder, "reader"), "DeviceID=USB\\VID_1\\2\nPNPDeviceID=USB\\VID_1\\2\nDescription=Microsoft Usbccid Smartcard Reader (WUDF)\nName=Reader");
            File.WriteAllText(Path.Combine(folder, "mouse"), "DeviceID=USB\\VID_2\\3\nPNPDeviceID=USB\\VID_2\\3\nDescription=USB Input Device\nName=Mouse");
            File.WriteAllText(Path.Combine(folder, "disk"), "DeviceID=SCSI\\DISK\\4\nPNPDeviceID=SCSI\\DISK\\4\nDescription=Disk drive\nName=Internal");
            try
            {
                Assert.Equal(new[] { "Reader", "USB Stick" }, DeviceHelper.GetUsbDevices().Select(d => d.Name).OrderBy(n => n));
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void MachineFactsComeFromWmiAndTheWindowsVersionIsNamed()
        {
            File.WriteAllText(Path.Combine(Fixture.Wmi("Win32_BIOS"), "bios"), "SerialNumber=SN-42");
            File.WriteAllText(Path.Combine(Fixture.Wmi("Win32_ComputerSystem"), "pc"), "Manufacturer=Maker\nModel=Model 7");
            string os = Path.Combine(Fixture.Wmi("Win32_OperatingSystem"), "os");
            File.WriteAllText(os, "Caption=Microsoft Windows 11 Pro");

            Assert.Equal("SN-42", SystemUtility.GetSerialNumber());
            Assert.Equal("Maker", SystemUtility.GetDeviceManufacturer);
            Assert.Equal("Model 7", SystemUtility.GetDeviceModel);
            // The identity is six two-digit lowercase hex groups joined by colons, then the
            // literal "-:|:-", then the BIOS serial.
            Assert.Matches("^([0-9a-f]{2}:){5}[0-9a-f]{2}-:\\|:-SN-42$", SystemUtility.GetDeviceIdentity);
            Assert.Equal("Windows_11", SystemUtility.GetWindowsVersion);

            // Rewriting the caption must change the answer, so the Windows version has to be read
            // on each access rather than kept.
            File.WriteAllText(os, "Caption=Microsoft Windows 10 Pro");
            Assert.NotEqual("Windows_11", SystemUtility.GetWindowsVersion);
        }

        [Fact]
        public void TheLocationComesWithItsCountry()
        {
            // LORLATOR_GEO gives latitude, longitude and country, comma separated. Wait comes
            // before the asserts, which read the fields of the object that GetGeoLocation has
            // already returned.
            Environment.SetEnvironmentVariable("LORLATOR_GEO", "50.85,4.35,BE");
            GeoLocationData data = GeoLocationUtility.GetGeoLocation();
            GeoLocationUtility.Wait();
            Assert.Equal(50.85, data.Latitude);
            Assert.Equal(4.35, data.Longitude);
            Assert.Equal("BE", data.Country);
        }
    }
}
