/*
 * Exercises CalrebexCloudIf end to end: its remote calls, which here come back carrying a key-size
 * error instead of throwing, its queued file download with MD5 checking against a local
 * HttpListener, its RSA key conversion and hashing helpers, and the lines its calls write to
 * CalrebexLoger.LogFile. Every download test goes through Download, which starts a server for one
 * or two requests, queues the download and blocks until both the completion callback and the final
 * status text have arrived.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using ElleLin;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Pkcs;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.X509;
using Xunit;

namespace IPC_VideoPlayer.Tests
{
    public class CloudTests
    {
        /// <summary>
        /// Download asserts at least one in-progress text ending in "%..." for this body.
        /// </summary>
        static readonly byte[] Body = Encoding.ASCII.GetBytes(new string('x', 5000));
        /// <summary>
        /// Passed as md5 by the tests that expect the checksum to pass; the wrong-hash test passes
        /// a different 32-digit value.
        /// </summary>
        const string BodyMd5 = "a6bb7bde3251ca2d810d32dadd9e8ae7";

        // Serves Body on 127.0.0.1, downloads it through DownloadFile and waits for the last progress text and workComplete.
        // With queuedPath, Body is held back until that path is queued on the same instance; it is answered 404.
        static (object result, string text, string file, string url) Download(string md5, string queuedPath = null)
        {
            // Port 0 lets the system pick a free port; the listener is stopped at once so
            // HttpListener can take that port for its prefix.
            var port = new TcpListener(IPAddress.Loopback, 0);
            port.Start();
            string prefix = "http://127.0.0.1:" + ((IPEndPoint)port.LocalEndpoint).Port + "/";
            port.Stop();
            using (var listener = new HttpListener())
            {
                listener.Prefixes.Add(prefix);
                listener.Start();
                // Starts set when nothing is queued behind, so the first request is answered at
                // once; otherwise the body is held until queuedPath has been handed to
                // DownloadFile.
                var queued = new ManualResetEventSlim(queuedPath == null);
                Task.Run(() =>
                {
                    // One request per download, so two when a second download is queued; the
                    // second request always gets 404 because i is 1.
                    for (int i = 0; i < (queuedPath == null ? 1 : 2); i++)
                    {
                        HttpListenerResponse r = listener.GetContext().Response;
                        // If the queued download is not issued within 10 seconds, the first
                        // request also gets 404.
                        if (i == 0 && queued.Wait(10000))
                        {
                            r.ContentLength64 = Body.Length;
                            r.OutputStream.Write(Body, 0, Body.Length);
                        }
                        else r.StatusCode = 404;
                        r.Close();
                    }
                });
                var texts = new ConcurrentQueue<string>();
                var last = new ManualResetEventSlim();
                var done = new ManualResetEventSlim();
                object result = null;
                // GUID names keep each run's file and URL unique, so the log check finds this
                // run's URL and tests cannot share a file.
                string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".bin");
                string url = prefix + Guid.NewGuid().ToString("N") + "/fw.bin";
                var cloud = new CalrebexCloudIf();
                var rsp = cloud.DownloadFile(new DownloadFileReqParas
                {
                    url = url, md5 = md5, DestinationFile = file, fileSize = Body.Length,
                    processChanged = (s, e) =>
                    {
                        // UserState is an object array whose first element is the status text.
                        string text = (string)((object[])e.UserState)[0];
                        texts.Enqueue(text);
                        // Any text without the in-progress prefix, such as the success or
                        // checksum-failure text, counts as final.
                        if (!text.StartsWith("文件正在下载")) last.Set();
                    },
                    workComplete = (s, e) => { result = e.Result; done.Set(); }
                });
                // success only means the download was accepted; its outcome arrives later through
                // workComplete.
                Assert.True(rsp.success);
                if (queuedPath != null)
                    cloud.DownloadFile(new DownloadFileReqParas { url = prefix + queuedPath, md5 = "NONE", DestinationFile = file + ".2" });
                // Released only after the second download is queued, so the first body cannot
                // finish before both are waiting.
                queued.Set();
                // Both waits are needed because workComplete and the final status text may arrive
                // in either order.
                Assert.True(done.Wait(10000) && last.Wait(10000));
                Assert.Contains(texts, t => t.StartsWith("文件正在下载") && t.EndsWith("%..."));
                return (result, texts.ToArray()[texts.Count - 1], file, url);
            }
        }

        [Fact]
        public void ApiCallReturnsTheKeyErrorWithoutThrowing()
        {
            // The test expects the key-size error to come back in errorMsg with success false
            // rather than as an exception.
            AllocateMacSNRspParas rsp = CalrebexCloudIf.AllocateMacSN(new AllocateMacSNReqParas_3 { orderCode = "WO-1" });

            Assert.False(rsp.success);
            Assert.Equal("Specified key is not a valid size for this algorithm.", rsp.errorMsg);
        }

        [Fact]
        public void CallRemoteInterfaceReturnsTheErrorResponse()
        {
            GetCraftLineRspPara rsp = CalrebexCloudIf.CallRemoteInterface<GetCraftLineReqPara, GetCraftLineRspPara>(
                new GetCraftLineReqPara(), "s.pt.dev.production.craft.line.get");

            Assert.False(rsp.success);
            Assert.Equal("Specified key is not a valid size for this algorithm.", rsp.errorMsg);
        }

        [Fact]
        public void DownloadFileSavesTheCheckedFileAndCompletesTrue()
        {
            var (result, text, file, url) = Download(BodyMd5);

            Assert.Equal(true, result);
            Assert.Equal("文件下载成功！", text);
            Assert.Equal(Body, File.ReadAllBytes(file));
            // DownloadFile is expected to log the requested URL.
            Assert.Contains(url, File.ReadAllText(CalrebexLoger.LogFile));
        }

        [Fact]
        public void DownloadFileWithWrongMd5DeletesTheFileAndCompletesFalse()
        {
            // Any hash that does not match Body drives the checksum-failure path, which also
            // deletes the file.
            var (result, text, file, _) = Download("0123456789abcdef0123456789abcdef");

            Assert.Equal(false, result);
            Assert.Equal("文件校验失败！请重新下载（已删除）...", text);
            Assert.False(File.Exists(file));
        }

        [Fact]
        public void DownloadFileWithNoneSkipsTheCheck()
        {
            // NONE skips the comparison, so the file is kept and the result is true.
            var (result, _, file, _) = Download("NONE");

            Assert.Equal(true, result);
            Assert.True(File.Exists(file));
        }

        [Fact]
        public void DownloadFileThatFailsQueuedBehindAGoodOneCompletesFalse()
        {
            // The first download's own last text stays the success text, yet its workComplete is
            // expected to report false once the queued download fails.
            var (result, text, _, _) = Download(BodyMd5, "missing/fw.bin");

            Assert.Equal("文件下载成功！", text);
            Assert.Equal(false, result);
        }

        [Fact]
        public void HelpersHashAFileConvertJavaKeysAndGiveTheVersion()
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".txt");
            File.WriteAllText(file, "abc");
            // MD5EncryptFile is expected to return the lowercase hex digest of the file's bytes.
            Assert.Equal("900150983cd24fb0d6963f7d28e17f72", CalrebexCloudIf.MD5EncryptFile(file));

            // A fresh 1024-bit pair, encoded as X.509 SubjectPublicKeyInfo and PKCS#8, is
            // converted to .NET XML keys; encrypting with one and decrypting with the other proves
            // that both conversions keep the same key.
            var generator = new RsaKeyPairGenerator();
            generator.Init(new KeyGenerationParameters(new SecureRandom(), 1024));
            AsymmetricCipherKeyPair pair = generator.GenerateKeyPair();
            var publicKey = new RSACryptoServiceProvider();
            publicKey.FromXmlString(CalrebexCloudIf.RSAPublicKeyJava2DotNet(
                Convert.ToBase64String(SubjectPublicKeyInfoFactory.CreateSubjectPublicKeyInfo(pair.Public).GetEncoded())));
            var privateKey = new RSACryptoServiceProvider();
            privateKey.FromXmlString(CalrebexCloudIf.RSAPrivateKeyJava2DotNet(
                Convert.ToBase64String(PrivateKeyInfoFactory.CreatePrivateKeyInfo(pair.Private).GetEncoded())));
            byte[] secret = Encoding.UTF8.GetBytes("password");
            Assert.Equal(secret, privateKey.Decrypt(publicKey.Encrypt(secret, false), false));

            Assert.Equal("1.0.0.0", CalrebexCloudIf.GetDllVersion());
        }

        [Fact]
        public void CallsLogTheVersionAndEnvironmentSetAndTheirRequest()
        {
            // Preview with a custom version and station name, restored to the defaults afterward
            // so later tests log the usual settings.
            CalrebexCloudIf.SetUrlSftVer("3.2.1", "Station7", CalrebexCloudIf._LoginUrlType.Preview);
            string patchSn = Guid.NewGuid().ToString("N");
            CalrebexCloudIf.ApplyCalrebexSN(new ApplyCalrebexSNReqPara { patchSn = patchSn });
            CalrebexCloudIf.SetUrlSftVer("1.0.0", "CalrebexCloudAPI");

            string log = File.ReadAllText(CalrebexLoger.LogFile);
            // The logged line joins the environment URL, the software version and the API method
            // name.
            Assert.Contains("#url=http://preview.production.example/pt.json? #sftVersion=3.2.1#active=s.pt.dev.production.get.by.patchsn", log);
            Assert.Contains("request={\"patchSn\":\"" + patchSn + "\"}", log);
        }
    }
}
