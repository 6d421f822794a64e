/*
 * Client for a remote production-line service. Nearly every public static method serializes a
 * request object to JSON and sends it through GetValue under a fixed action code. It then
 * deserializes the reply into a typed response whose success and errorMsg (or status) fields
 * report failure instead of throwing. GetValue AES-encrypts the JSON with an app key chosen from
 * m_UrlType and signs the action, version, session id, timestamp and a shuffled MD5 of the
 * ciphertext. It then posts everything as a form body through CreatePostHttpResponse. SetUrlSftVer
 * picks the environment (Release otherwise), and UserLogin stores the static sessionId that later
 * requests carry; only the download queue needs an instance and runs its files one after another
 * on a BackgroundWorker.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Net.Security;
using System.Net;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;
using Newtonsoft.Json;
using System.ComponentModel;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Utilities.Encoders;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Security;

namespace ElleLin
{
    /// <summary>
    /// Static members share one environment, one software version and one login session across
    /// every caller in the process; only DownloadFile and its worker fields belong to an instance.
    /// </summary>
    public class CalrebexCloudIf
    {
        /// <summary>
        /// Used as the User-Agent whenever the caller passes a null or empty userAgent; GetValue
        /// passes null, so every signed request carries this value.
        /// </summary>
        private static readonly string DefaultUserAgent = "Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.2; SV1; .NET CLR 1.1.4322; .NET CLR 2.0.50727)";

        /// <summary>
        /// Empty until UserLogin succeeds, and UserLogin resets it to empty before logging in.
        /// GetValue adds it to the signature only when non-empty, but always sends it as the sid
        /// form field, and logs it only as a mask.
        /// </summary>
        private static string sessionId = "";

        /// <summary>
        /// Endpoint for every signed request except PlugVersionUpgrade; it starts at the Release
        /// endpoint and SetUrlSftVer replaces it per environment. All parameters travel in the POST
        /// body, not after the question mark.
        /// </summary>
        private static string m_LoginUrl = "https://api.production.example/pt.json?";

        /// <summary>
        /// GetValue reads this on every call to choose the app key. Assigning it directly instead
        /// of through SetUrlSftVer changes the key but leaves m_LoginUrl on the previous
        /// environment.
        /// </summary>
        public static _LoginUrlType m_UrlType { get; set; } = _LoginUrlType.Release;

        /// <summary>
        /// Sent by the wrappers as the sftversion form field; it is not part of the signature, so
        /// changing it never invalidates a request.
        /// </summary>
        public static string SftVersion { get; set; } = "1.0.0";

        public static string SftIdentity { get; set; } = "CalrebexCloudAPI";

        /// <summary>
        /// Environment selector; a value outside these three members falls into the default
        /// branches, which use the Release URL and the Release key.
        /// </summary>
        public enum _LoginUrlType
        {
            Release = 0,
            Preview = 1,
            Daily = 2,
        }

        /// <param name="ReqParas">请求序列号,批次号,Mac号的Pid</param>
        /// <param name="apiVer">版本号</param>
        /// <returns></returns>
        public static AllocateMacSNRspParas AllocateMacSN(AllocateMacSNReqParas_3 ReqParas, string apiVer = "3.0")
        {

            // The fresh object is only a fallback: on success it is replaced by the deserialized
            // reply, so the catch below always writes into an object that did not come from the
            // server. Exceptions raised by GetValue before its own try (key setup, encoding
            // lookup) and JSON errors end up there.
            AllocateMacSNRspParas ret = new AllocateMacSNRspParas();
            try
            {
                string str = JsonConvert.SerializeObject(ReqParas);
                // The same action code serves three AllocateMacSN overloads; the apiVer default
                // (here 3.0) tells the server which request layout to expect, and the compiler
                // picks the overload from the request's static type.
                string Rspstr = GetValue(m_LoginUrl, SftVersion, "s.pt.dev.production.apply", str, apiVer);
                // When GetValue could not reach the server it returns a synthetic BaseResponse
                // JSON with success false, errorCode and errorMsg, which maps onto the base fields
                // of this type, so callers check success rather than catch.
                ret = JsonConvert.DeserializeObject<AllocateMacSNRspParas>(Rspstr);
                return ret;
            }
            catch (Exception e)
            {
                // Only the exception message is kept; the stack trace and exception type are lost
                // to the caller.
                ret.errorMsg = e.Message;
                ret.success = false;
                return ret;
            }
        }

        /// <param name="ReqParas">请求序列号,批次号,Mac号的Pid</param>
        /// <param name="apiVer">版本号</param>
        /// <returns></returns>
        public static AllocateMacSNRspParas AllocateMacSN(AllocateMacSNReqParas_4 ReqParas, string apiVer = "4.0")
        {

            // Same action as the version 3.0 overload, but the request object has the _4 layout
            // and apiVer defaults to 4.0.
            AllocateMacSNRspParas ret = new AllocateMacSNRspParas();
            try
            {
                string str = JsonConvert.SerializeObject(ReqParas);
                string Rspstr = GetValue(m_LoginUrl, SftVersion, "s.pt.dev.production.apply", str, apiVer);
                ret = JsonConvert.DeserializeObject<AllocateMacSNRspParas>(Rspstr);
                return ret;
            }
            catch (Exception e)
            {
                ret.errorMsg = e.Message;
                ret.success = false;
                return ret;
            }
        }

        /// <param name="ReqParas">物理SN号和批次号</param>
        /// <param name="apiVer">版本号</param>
        /// <returns></returns>
        public static ApplyCalrebexSNRspPara ApplyCalrebexSN(ApplyCalrebexSNReqPara ReqParas, string apiVer = "1.0")
        {


            // Posts a physical SN and batch number under the get.by.patchsn action and returns the
            // reply typed as ApplyCalrebexSNRspPara.
            ApplyCalrebexSNRspPara ret = new ApplyCalrebexSNRspPara();
            try
            {
                string str = JsonConvert.SerializeObject(ReqParas);
                string Rspstr = GetValue(m_LoginUrl, SftVersion, "s.pt.dev.production.get.by.patchsn", str, apiVer);
                ret = JsonConvert.DeserializeObject<ApplyCalrebexSNRspPara>(Rspstr);
                return ret;
            }
            catch (Exception e)
            {
                ret.errorMsg = e.Message;
                ret.success = false;
                return ret;
            }
        }

        /// <summary>
        /// Plain GET: starts with DefaultUserAgent and overrides it only for a non-empty userAgent.
        /// Unlike the POST path it installs no certificate callback, keeps the default proxy and
        /// the default protocol version.
        /// </summary>
        private static HttpWebResponse CreateGetHttpResponse(string url, int? timeout, string userAgent, CookieCollection cookies)
        {
            // A null or empty url is rejected before any request object is created.
            if (string.IsNullOrEmpty(url))
            {
                throw new ArgumentNullException("url");
            }

            HttpWebRequest request = WebRequest.Create(url) as HttpWebRequest;
            request.Method = "GET";
            request.UserAgent = DefaultUserAgent;
            
            if (!string.IsNullOrEmpty(userAgent))
            {
                request.UserAgent = userAgent;
            }
            if (timeout.HasValue)
            {
                request.Timeout = timeout.Value;
            }
            if (cookies != null)
            {
                request.CookieContainer = new CookieContainer();
                request.CookieContainer.Add(cookies);
            } 
            // GetResponse throws WebException for connection failures and for non-success status
            // codes, so a returned response always has a success status.
            return request.GetResponse() as HttpWebResponse;
        }

        /// <summary>
        /// Builds and sends a form-encoded POST; GetValue is the only caller shown and passes a
        /// 3000 ms timeout, a null userAgent, gb2312 and no cookies.
        /// </summary>
        private static HttpWebResponse CreatePostHttpResponse(string url, IDictionary<string, string> parameters, int? timeout, string userAgent, Encoding requestEncoding, CookieCollection cookies)
        {
            if (string.IsNullOrEmpty(url))
            {
                throw new ArgumentNullException("url");
            }
            // The encoding is needed to turn the form string into bytes, so null is rejected up
            // front rather than failing mid-request.
            if (requestEncoding == null)
            {
                throw new ArgumentNullException("requestEncoding");
            }
            HttpWebRequest request = null;
            //如果是发送HTTPS请求  
            if (url.StartsWith("https", StringComparison.OrdinalIgnoreCase))
            {
                // ServicePointManager callbacks are process-wide, so this replaces any callback
                // set elsewhere and is reassigned on every https call; CheckValidationResult
                // accepts a certificate only when there are no policy errors.
                ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(CheckValidationResult);
                request = WebRequest.Create(url) as HttpWebRequest;
                // Only https requests are forced to HTTP/1.0; the plain http branch keeps the
                // default protocol version.
                request.ProtocolVersion = HttpVersion.Version10;
            }
            else
            {
                request = WebRequest.Create(url) as HttpWebRequest;
            }
            request.Method = "POST";
            // The body built below is a hand-joined key=value string, which matches this content
            // type.
            request.ContentType = "application/x-www-form-urlencoded";
            if (!string.IsNullOrEmpty(userAgent))
            {
                request.UserAgent = userAgent;
            }
            else
            {
                request.UserAgent = DefaultUserAgent;
            }
            
            if (timeout.HasValue)
            {
                request.Timeout = timeout.Value;
            }
            if (cookies != null)
            {
                request.CookieContainer = new CookieContainer();
                request.CookieContainer.Add(cookies);
            }
            //如果需要POST数据  
            if (!(parameters == null || parameters.Count == 0))
            {
                // The proxy is cleared in both branches, so requests always go direct and ignore
                // any system proxy setting.
                request.Proxy = null;
                StringBuilder buffer = new StringBuilder();
                // Pairs are joined with & and only the first one has no leading separator, e.g.
                // a=x and t=5 become "a=x&t=5". Values are inserted as given; GetValue's data and
                // sign are hex strings and its timestamp is digits.
                int i = 0;
                foreach (string key in parameters.Keys)
                {
                    if (i > 0)
                    {
                        buffer.AppendFormat("&{0}={1}", key, parameters[key]);
                    }
                    else
                    {
                        buffer.AppendFormat("{0}={1}", key, parameters[key]);
                    }
                    i++;
                }
                // The whole form string is encoded with the caller's encoding; with GetValue that
                // is gb2312.
                byte[] data = requestEncoding.GetBytes(buffer.ToString());
                // The body must be written and the request stream closed before GetResponse is
                // called; the using block closes it.
                using (Stream stream = request.GetRequestStream())
                {
                    stream.Write(data, 0, data.Length);
                }
            }
            else
            {
                request.Proxy = null;
            }

            // Same behaviour as the GET path: transport failures and non-success status codes
            // surface as WebException, which GetValue catches.
            return request.GetResponse() as HttpWebResponse;
        }

        private static bool CheckValidationResult(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors errors)
        {
            // Returns true only when SslPolicyErrors is None, so name mismatches, chain errors or
            // a missing certificate fail the TLS handshake.
            return errors == SslPolicyErrors.None;
        }

        #region 请求签名算法

        /// <summary>
        /// GetDllVersion reports the assembly version and does not read this string.
        /// </summary>
        static string m_DllVersion = "CalrebexCloudApi_1.0.2";

        /// <summary>
        /// 生产信息上报请求
        /// </summary>
        /// <param name="ReqParas"></param>
        /// <param name="apiVer"></param>
        /// <returns></returns>
        public static ProductionReportRsp ProductionSNReport(ProductionReportReq ReqParas, string apiVer = "1.0")
        {


            // Posts production report data under its action code; the code is sent exactly as
            // written and the server matches it literally.
            ProductionReportRsp ret = new ProductionReportRsp();
            try
            {
                string str = JsonConvert.SerializeObject(ReqParas);
                string Rspstr = GetValue(m_LoginUrl, SftVersion, "s.pt.dev.prodution.report", str, apiVer);
                ret = JsonConvert.DeserializeObject<ProductionReportRsp>(Rspstr);
                return ret;
            }
            catch (Exception e)
            {
                ret.errorMsg = e.Message;
                ret.success = false;
                return ret;
            }
        }

        #region 生产工序流程

        /// <summary>
        /// 获取测试生产流程路线
        /// </summary>
        /// <param name="ReqParas"></param>
        /// <param name="apiVer"></param>
        /// <returns></returns>
        public static GetCraftLineRspPara GetCraftLine(GetCraftLineReqPara ReqParas, string apiVer = "1.0")
        {
            // Fetches the craft line (production route) for the request; GetCraftRoute posts the
            // same action with a different request and response type.
            GetCraftLineRspPara ret = new GetCraftLineRspPara();
            try
            {
                string str = JsonConvert.SerializeObject(ReqParas);
                string Rspstr = GetValue(m_LoginUrl, SftVersion, "s.pt.dev.production.craft.line.get", str, apiVer);
                ret = JsonConvert.DeserializeObject<GetCraftLineRspPara>(Rspstr);
                return ret;
            }
            catch (Exception e)
            {
                ret.errorMsg = e.Message;
                ret.success = false;
                return ret;
            }
        }

        /// <summary>
        /// 检查上一个工艺节点是否已经测试通过
        /// </summary>
        /// <param name="ReqParas"></param>
        /// <param name="apiVer"></param>
        /// <returns></returns>
        public static CheckPreviousNodeRspPara CheckPreviousNode(CheckPreviousNodeReqPara ReqParas, string apiVer = "1.0")
        {
            // Asks the server whether the node before the current one has passed;
            // CheckPreviousCraftRouteNode uses the same action code.
            CheckPreviousNodeRspPara ret = new CheckPreviousNodeRspPara();
            try
            {
                string str = JsonConvert.SerializeObject(ReqParas);
                string Rspstr = GetValue(m_LoginUrl, SftVersion, "s.pt.dev.check.previous.node.ispassed", str, apiVer);
                ret = JsonConvert.DeserializeObject<CheckPreviousNodeRspPara>(Rspstr);
                return ret;
            }
            catch (Exception e)
            {
                ret.errorMsg = e.Message;
                ret.success = false;
                return ret;
            }
        }

        /// <summary>
        /// 工艺节点通过测试
        /// </summary>
        /// <param name="ReqParas"></param>
        /// <param name="apiVer"></param>
        /// <returns></returns>
        public static ProductionNodePassRspPara ProductionNodePass(ProductionNodePassReqPara ReqParas, string apiVer = "1.0")
        {
            // Marks a craft node as passed under the production.node.passed action;
            // SetCraftRouteNodePassed uses a different action, node.passed.
            ProductionNodePassRspPara ret = new ProductionNodePassRspPara();
            try
            {
                string str = JsonConvert.SerializeObject(ReqParas);
                string Rspstr = GetValue(m_LoginUrl, SftVersion, "s.pt.dev.production.node.passed", str, apiVer);
                ret = JsonConvert.DeserializeObject<ProductionNodePassRspPara>(Rspstr);
                return ret;
            }
            catch (Exception e)
            {
                ret.errorMsg = e.Message;
                ret.success = false;
                return ret;
            }
        }

        /// <summary>
        /// 工艺节点未通过测试
        /// </summary>
        /// <param name="ReqParas"></param>
        /// <param name="apiVer"></param>
        /// <returns></returns>
        public static ProductionNodeFailRspPara ProductionNodeFail(ProductionNodeFailReqPara ReqParas, string apiVer = "1.0")
        {
            // Reports a craft node as failed; the response type follows the same success/errorMsg
            // convention as the other wrappers.
            ProductionNodeFailRspPara ret = new ProductionNodeFailRspPara();
            try
            {
                string str = JsonConvert.SerializeObject(ReqParas);
                string Rspstr = GetValue(m_LoginUrl, SftVersion, "s.pt.dev.production.node.failed", str, apiVer);
                ret = JsonConvert.DeserializeObject<ProductionNodeFailRspPara>(Rspstr);
                return ret;
            }
            catch (Exception e)
            {
                ret.errorMsg = e.Message;
                ret.success = false;
                return ret;
            }
        }

        /// <summary>
        /// 下载工序资料
        /// </summary>
        /// <param name="ReqParas"></param>
        /// <param name="apiVer"></param>
        /// <returns></returns>
        public static GetCraftFileUrlRspPara GetCraftFileUrl(GetCraftFileUrlReqPara ReqParas, string apiVer = "1.0")
        {
            // Requests the download address of craft files; GetTestSequenceFileUrl posts the same
            // action code with its own types.
            GetCraftFileUrlRspPara ret = new GetCraftFileUrlRspPara();
            try
            {
                string str = JsonConvert.SerializeObject(ReqParas);
                string Rspstr = GetValue(m_LoginUrl, SftVersion, "s.pt.dev.craft.file.url.get", str, apiVer);
                ret = JsonConvert.DeserializeObject<GetCraftFileUrlRspPara>(Rspstr);
                return ret;
            }
            catch (Exception e)
            {
                ret.errorMsg = e.Message;
                ret.success = false;
                return ret;
            }
        }

        #endregion

        /// <summary>
        /// 获得dll版本信息
        /// </summary>
        /// <returns></returns>
        public static string GetDllVersion()
        {
            // Reads the version from the assembly metadata, returned as a four-part string such as
            // major.minor.build.revision.
            return typeof(CalrebexCloudIf).Assembly.GetName().Version.ToString();
        }


        /// <summary>
        /// 为生产打包者提供请求信息
        /// </summary>
        /// <param name="tokenId">tokenId</param>
        /// <param name="sn">砼模块sn</param>
        /// <param name="result">验证结果</param>
        /// <returns></returns>
        public static bool CalrebexModulePackageCheck(string tokenId, string sn, ref string result)
        {
            // Wraps PackageCheck with its default version. On success result receives the whole
            // response serialized as JSON, otherwise the error message, and the return value
            // mirrors rsp.success. Per PackageCheck's own note, an empty result inside that JSON
            // means not packaged, so true alone does not mean packaged.
            PackageReqParas ReqParas = new PackageReqParas();
            PackageRspParas rsp = new PackageRspParas();
            ReqParas.sn = sn;
            ReqParas.tokenId = tokenId;
            rsp = PackageCheck(ReqParas);
            if (rsp.success)
                result = rsp.ToJsonString(false);
            else
                result = rsp.errorMsg;

            return rsp.success;
        }


        /// <summary>
        /// 生产线获取eCalrebex SN对应的产品信息
        /// </summary>
        /// <param name="tokenId"></param>
        /// <param name="sn"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        public static bool CalrebexModuleGetProductInfo(string tokenId, string sn, ref string result)
        {
            // Wraps GetProdInfoBySnAndTokenId and fills result the same way as
            // CalrebexModulePackageCheck, with one extra condition on the authorisation status.
            GetProdInfoReqParas ReqParas = new GetProdInfoReqParas();
            GetProdInfoRspParas rsp = new GetProdInfoRspParas();

            ReqParas.sn = sn;
            ReqParas.tokenId = tokenId;
            rsp = GetProdInfoBySnAndTokenId(ReqParas);
            if (rsp.success)
            {
                result = rsp.ToJsonString(false);
                // A false return has two meanings: on server failure result holds the error
                // message, but here result already holds the full JSON and false means the
                // device's authStatus is not 1. A null result or deviceAuthorizeLogVO throws
                // straight to the caller, as this method has no try.
                if (rsp.result.deviceAuthorizeLogVO.authStatus != 1)
                    return false;
            }
            else
                result = rsp.errorMsg;
            return rsp.success;
        }

        /// <summary>
        /// Requests a secret key for the request's device data under the secret.key.get action.
        /// </summary>
        public static GetSecretKeyRspParas GetSecretKey(GetSecretKeyReqParas ReqParas, string apiVer = "1.0")
        {
            GetSecretKeyRspParas rsp = new GetSecretKeyRspParas();

            try
            {
                string str = JsonConvert.SerializeObject(ReqParas);
                string Rspstr = GetValue(m_LoginUrl, SftVersion, "s.pt.dev.secret.key.get", str, apiVer);
                rsp = JsonConvert.DeserializeObject<GetSecretKeyRspParas>(Rspstr);
                return rsp;
            }
            catch (Exception e)
            {
                rsp.errorMsg = e.Message;
                rsp.success = false;
                return rsp;
            }
        }

        /// <summary>
        /// Posts a secure-auth request; the action code is secure.auth while the method is named
        /// SecretAuth.
        /// </summary>
        public static SecretAuthRspParas SecretAuth(SecretAuthReqParas ReqParas, string apiVer = "1.0")
        {
            SecretAuthRspParas rsp = new SecretAuthRspParas();

            try
            {
                string str = JsonConvert.SerializeObject(ReqParas);
                string Rspstr = GetValue(m_LoginUrl, SftVersion, "s.pt.dev.secure.auth", str, apiVer);
                rsp = JsonConvert.DeserializeObject<SecretAuthRspParas>(Rspstr);
                return rsp;
            }
            catch (Exception e)
            {
                rsp.errorMsg = e.Message;
                rsp.success = false;
                return rsp;
            }
        }

        /// <summary>
        /// Fetches a label template; unlike most actions here it uses the s.pt.test prefix.
        /// </summary>
        public static GetLabelTemplateRspParas GetLabelTemplate(GetLabelTemplateReqParas ReqParas, string apiVer = "1.0")
        {
            GetLabelTemplateRspParas rsp = new GetLabelTemplateRspParas();

            try
            {
                string str = JsonConvert.SerializeObject(ReqParas);
                string Rspstr = GetValue(m_LoginUrl, SftVersion, "s.pt.test.template.get", str, apiVer);
                rsp = JsonConvert.DeserializeObject<GetLabelTemplateRspParas>(Rspstr);
                return rsp;
            }
            catch (Exception e)
            {
                rsp.errorMsg = e.Message;
                rsp.success = false;
                return rsp;
            }
        }

        /// <summary>
        /// Package check by module under package.check; PackageCheck uses the separate sn.package
        /// action and returns a different type.
        /// </summary>
        public static ModulePackageCheckRspParas ModulePackageCheck(ModulePackageCheckReqParas ReqParas, string apiVer = "1.0")
        {
            ModulePackageCheckRspParas rsp = new ModulePackageCheckRspParas();

            try
            {
                string str = JsonConvert.SerializeObject(ReqParas);
                string Rspstr = GetValue(m_LoginUrl, SftVersion, "s.pt.dev.package.check", str, apiVer);
                rsp = JsonConvert.DeserializeObject<ModulePackageCheckRspParas>(Rspstr);
                return rsp;
            }
            catch (Exception e)
            {
                rsp.errorMsg = e.Message;
                rsp.success = false;
                return rsp;
            }
        }

        /// <summary>
        /// Adds modules to a package; AddPackageLog and AddPackageLog2 post the same package.add
        /// action with other request layouts.
        /// </summary>
        public static PackModuleRspParas PackModules(PackModuleReqParas ReqParas, string apiVer = "1.0")
        {
            PackModuleRspParas rsp = new PackModuleRspParas();

            try
            {
                string str = JsonConvert.SerializeObject(ReqParas);
                string Rspstr = GetValue(m_LoginUrl, SftVersion, "s.pt.dev.package.add", str, apiVer);
                rsp = JsonConvert.DeserializeObject<PackModuleRspParas>(Rspstr);
                return rsp;
            }
            catch (Exception e)
            {
                rsp.errorMsg = e.Message;
                rsp.success = false;
                return rsp;
            }
        }

        /// <summary>
        /// Finishes (closes) a module package under package.finish.
        /// </summary>
        public static CloseModulePackRspParas CloseModulePackage(CloseModulePackReqParas ReqParas, string apiVer = "1.0")
        {
            CloseModulePackRspParas rsp = new CloseModulePackRspParas();

            try
            {
                string str = JsonConvert.SerializeObject(ReqParas);
                string Rspstr = GetValue(m_LoginUrl, SftVersion, "s.pt.dev.package.finish", str, apiVer);
                rsp = JsonConvert.DeserializeObject<CloseModulePackRspParas>(Rspstr);
                return rsp;
            }
            catch (Exception e)
            {
                rsp.errorMsg = e.Message;
                rsp.success = false;
                return rsp;
            }
        }

        /// <summary>
        /// Binds an SN; UnBindSN is its inverse under sn.unbind.
        /// </summary>
        public static BindSNRspParas BindSN(BindSNReqParas ReqParas, string apiVer = "1.0")
        {
            BindSNRspParas rsp = new BindSNRspParas();

            try
            {
                string str = JsonConvert.SerializeObject(ReqParas);
                string Rspstr = GetValue(m_LoginUrl, SftVersion, "s.pt.dev.sn.bind", str, apiVer);
                rsp = JsonConvert.DeserializeObject<BindSNRspParas>(Rspstr);
                return rsp;
            }
            catch (Exception e)
            {
                rsp.errorMsg = e.Message;
                rsp.success = false;
                return rsp;
            }
        }

        public static UnbindSNRspParas UnBindSN(UnbindSNReqParas ReqParas, string apiVer = "1.0")
        {
            UnbindSNRspParas rsp = new UnbindSNRspParas();

            try
            {
                string str = JsonConvert.SerializeObject(ReqParas);
                string Rspstr = GetValue(m_LoginUrl, SftVersion, "s.pt.dev.sn.unbind", str, apiVer);
                rsp = JsonConvert.DeserializeObject<UnbindSNRspParas>(Rspstr);
                return rsp;
            }
            catch (Exception e)
            {
                rsp.errorMsg = e.Message;
                rsp.success = false;
                return rsp;
            }
        }

        /// <summary>
        /// Submits a review order; QueryReviewOrder reads it back and BindSNToNewPID acts on the
        /// same review-order family of actions.
        /// </summary>
        public static ReviewOrderSubmitRspParas ReviewOrderSubmit(ReviewOrderSubmitReqParas ReqParas, string apiVer = "1.0")
        {
            ReviewOrderSubmitRspParas rsp = new ReviewOrderSubmitRspParas();

            try
            {
                string str = JsonConvert.SerializeObject(ReqParas);
                string Rspstr = GetValue(m_LoginUrl, SftVersion, "s.pt.dev.review.order.submit", str, apiVer);
                rsp = JsonConvert.DeserializeObject<ReviewOrderSubmitRspParas>(Rspstr);
                return rsp;
            }
            catch (Exception e)
            {
                rsp.errorMsg = e.Message;
                rsp.success = false;
                return rsp;
            }
        }

        public static QueryReviewOrderRspParas QueryReviewOrder(QueryReviewOrderReqParas ReqParas, string apiVer = "1.0")
        {
            QueryReviewOrderRspParas rsp = new QueryReviewOrderRspParas();

            try
            {
                string str = JsonConvert.SerializeObject(ReqParas);
                string Rspstr = GetValue(m_LoginUrl, SftVersion, "s.pt.dev.review.order.get", str, apiVer);
                rsp = JsonConvert.DeserializeObject<QueryReviewOrderRspParas>(Rspstr);
                return rsp;
            }
            catch (Exception e)
            {
                rsp.errorMsg = e.Message;
                rsp.success = false;
                return rsp;
            }
        }

        /// <summary>
        /// Rebinds an SN to a new PID through the review.order.bind action.
        /// </summary>
        public static BindSNToNewPIDRspParas BindSNToNewPID(BindSNToNewPIDReqParas ReqParas, string apiVer = "1.0")
        {
            BindSNToNewPIDRspParas rsp = new BindSNToNewPIDRspParas();

            try
            {
                string str = JsonConvert.SerializeObject(ReqParas);
                string Rspstr = GetValue(m_LoginUrl, SftVersion, "s.pt.dev.review.order.bind", str, apiVer);
                rsp = JsonConvert.DeserializeObject<BindSNToNewPIDRspParas>(Rspstr);
                return rsp;
            }
            catch (Exception e)
            {
                rsp.errorMsg = e.Message;
                rsp.success = false;
                return rsp;
            }
        }

        /// <summary>
        /// 发送请求
        /// </summary>
        /// <param name="url"></param>
        /// <param name="sftVersion"></param>
        /// <param name="active"></param>
        /// <param name="Data"></param>
        /// <returns></returns>
        public static string GetValue(string url, string sftVersion,  string active, string Data, string version = "1.0")
        {
            // The two login actions skip this logging, so login request bodies never reach the
            // log; every other action logs endpoint, versions and its plain JSON before
            // encryption. The session id is logged only as "***" when set.
            if (active != "s.pt.test.user.login" && active != "s.pt.dev.production.user.login")
            {
                CalrebexLoger.WriteLine("#url=" + url + " #sftVersion=" + sftVersion + "#active=" + active + "#version=" + version + "#sid=" + (sessionId == "" ? "" : "***"));
                CalrebexLoger.WriteLine("request=" + Data);
            }
            // The key depends only on m_UrlType at call time: Preview shares the Release key,
            // Daily has its own. Its UTF-8 length must be a valid AES key size (16, 24 or 32
            // bytes) or Encrypt throws here, outside the try, and the caller's catch receives it.
            string AppKey = "";

            switch (m_UrlType)
            {
                case _LoginUrlType.Release:
                    AppKey = "YOUR_RELEASE_APP_KEY";
                    break;
                case _LoginUrlType.Preview:
                    AppKey = "YOUR_RELEASE_APP_KEY";
                    break;
                case _LoginUrlType.Daily:
                    AppKey = "YOUR_DAILY_APP_KEY";
                    break;
                default:
                    AppKey = "YOUR_RELEASE_APP_KEY";
                    break;
            }


            // Encrypt returns uppercase hex of the ciphertext, so the data field holds only 0-9
            // and A-F and needs no escaping in the form body.
            string encryptedData = Encrypt(Data, AppKey);
            // The MD5 is taken over the hex text itself, not the raw ciphertext bytes, and comes
            // back as 32 lowercase hex characters.
            string encryptedDataMd5 = MD5Encrypt(encryptedData);

            // Splitting the 32-character digest into quarters A B C D (characters 0-7, 8-15,
            // 16-23, 24-31), the next four lines produce B A D C: md5Middle is B C, then B, A, D
            // and finally C are appended. The server must repeat this order to check the sign.
            string md5Middle = encryptedDataMd5.Substring(8, 16);
            string shuffledMd5 = md5Middle.Substring(0, 8);
            shuffledMd5 = shuffledMd5 + encryptedDataMd5.Substring(0, 8);
            shuffledMd5 = shuffledMd5 + encryptedDataMd5.Substring(24, 8);
            shuffledMd5 = shuffledMd5 + md5Middle.Substring(8, 8);

            // Unix seconds as a string; it is sent as the t field and also appended inside the
            // signed text, so both must come from this single call.
            string timestamp = GetUTC();
            string sign = "";
            // Without a session the signed text is AppKey +
            // "a=s.pt.dev.sn.bind||clientId=50||v=1.0" + timestamp + shuffled digest (for that
            // action and version); with a session "||sid=<id>" is inserted before "||v=". The
            // fixed 50 must match the clientid field sent below.
            if(sessionId=="")
                sign = MD5Encrypt(AppKey + "a=" + active + "||clientId=50||v=" + version + timestamp + shuffledMd5);
            else
                sign = MD5Encrypt(AppKey + "a=" + active + "||clientId=50||sid=" + sessionId + "||v=" + version + timestamp + shuffledMd5);

            //拼接请求url
            Encoding requestEncoding = Encoding.GetEncoding("gb2312");
            // The gb2312 lookup just above also runs outside the try; on runtimes that need a
            // registered code-page provider for it, a missing provider makes it throw to the
            // caller's catch. Eight fields follow, and the server needs a, t, v, data and sid to
            // rebuild the signature.
            IDictionary<string, string> parameters = new Dictionary<string, string>();
            parameters.Add("a", active);
            parameters.Add("t", timestamp);
            parameters.Add("v", version);
            parameters.Add("data", encryptedData);
            parameters.Add("sign", sign);
            parameters.Add("clientid", "50");
            parameters.Add("sftversion", sftVersion);
            parameters.Add("sid", sessionId);

            // The 3000 ms timeout bounds connecting and waiting for the response; every failure
            // inside this block is turned into JSON instead of an exception.
            try
            {
                using HttpWebResponse response =    CreatePostHttpResponse(url, parameters, 3000, null, requestEncoding, null);

                // StreamReader decodes the reply with its default UTF-8 detection, even though the
                // request body was encoded as gb2312.
                Stream stream = response.GetResponseStream(); //获取响应的字符串流
                using StreamReader sr = new StreamReader(stream); //创建一个stream读取流
                string Rspstr = sr.ReadToEnd(); //从头读到尾，放到字符串html
                // Non-blank replies are logged and returned untouched, including replies whose own
                // success is false; login replies are logged too.
                if (!String.IsNullOrWhiteSpace(Rspstr))
                {
                    CalrebexLoger.WriteLine("reponse=" + Rspstr);
                    return Rspstr;
                }
                else
                {
                    // A blank body becomes a synthetic failure in the same JSON shape as a server
                    // reply, so the wrappers' deserialization still yields success false.
                    BaseResponse ret = new BaseResponse();
                    ret.success = false;
                    ret.errorCode = "exception_error";
                    ret.errorMsg = "respone is empty or null ";
                    return ret.ToJsonString(false);
                }
            }
            catch (Exception e)
            {
                // Timeouts, DNS and TLS failures and non-success HTTP status all arrive as
                // exceptions; the message becomes "HttpErr:<message>", with " innerExp:<inner
                // message>" appended when an inner exception exists.
                BaseResponse ret = new BaseResponse();
                ret.success = false;
                ret.errorCode = "exception_error";
                if (e.InnerException == null)
                    ret.errorMsg = "HttpErr:" + e.Message;
                else
                    ret.errorMsg = "HttpErr:" + e.Message + " innerExp:" + e.InnerException.Message;
                CalrebexLoger.WriteLine(ret.ToJsonString(false));
                return ret.ToJsonString(false);
            }
        }
        /// <summary>
        /// Shortcut that signs and posts under any action code with the current endpoint and
        /// SftVersion, returning the raw reply text for the caller to parse.
        /// </summary>
        public static string GetValue( string active, string Data, string version = "1.0")
        {
            return GetValue(m_LoginUrl, SftVersion, active, Data, version);
        }

        #region 2.2SecureAuth Changed

        #region MD5
        /// <summary>
        /// Hashes the text's bytes under Encoding.Default, whose code page depends on the runtime,
        /// and returns 32 lowercase hex characters built two per byte.
        /// </summary>
        private static string MD5Encrypt(string strText)
        {
            MD5 md5 = new MD5CryptoServiceProvider();
            byte[] result = md5.ComputeHash(Encoding.Default.GetBytes(strText));
            string str = "";
            for (int i = 0; i < result.Length; i++)
                str += result[i].ToString("x2");
            return str;
        }
        #endregion

        #region Encrypt
        /// <summary>
        /// AES (Rijndael with the default 128-bit block) in ECB mode with PKCS7 padding, keyed
        /// directly by the UTF-8 bytes of key with no derivation step.
        /// </summary>
        private static string Encrypt(string toEncrypt, string key)
        {
            byte[] keyArray = UTF8Encoding.UTF8.GetBytes(key);
            byte[] toEncryptArray = UTF8Encoding.UTF8.GetBytes(toEncrypt);

           
            // ECB uses no IV, so the same JSON under the same key always encrypts to the same
            // ciphertext.
            RijndaelManaged rDel = new RijndaelManaged();
            rDel.Key = keyArray;
            rDel.Mode = CipherMode.ECB;
            rDel.Padding = PaddingMode.PKCS7;

            ICryptoTransform cTransform = rDel.CreateEncryptor();
            // PKCS7 always adds 1 to 16 bytes, so 20 bytes of JSON give 32 bytes of ciphertext and
            // 64 hex characters, 32 bytes give 48 bytes, and empty input still yields one 16-byte
            // block.
            byte[] resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);
            string resultStr = "";
            // Each byte becomes two uppercase hex digits, doubling the length.
            for (int i = 0; i < resultArray.Length; i++)
                resultStr += resultArray[i].ToString("X2");

            return resultStr;
        }
        #endregion

        #region GetUTC
        private static string GetUTC()
        {
            // Now.ToUniversalTime is converted to UTC first so the count does not depend on the
            // machine's time zone.
            DateTime dt = System.DateTime.Now.ToUniversalTime();
            DateTime TimeStampBegin = new DateTime(1970, 1, 1, 0, 0, 0);
            // The cast to int drops the fraction, so 12.9 seconds past the Unix epoch becomes
            // "12".
            return ((int)(dt.Subtract(TimeStampBegin).TotalSeconds)).ToString();
        }
        #endregion

        #endregion
        #endregion

        /// <summary>
        /// 设置login Url类型 和 产线身份
        /// </summary>
        /// <param name="sftVer"></param>
        /// <param name="sftIdentity"></param>
        /// <param name="urlType"></param>
        public static void SetUrlSftVer( string sftVer,string sftIdentity,_LoginUrlType urlType = _LoginUrlType.Release)
        {
            // All three statics change together and every later request uses them; the URL below
            // and the app key chosen in GetValue both follow urlType. Preview uses plain http, so
            // the https branch of CreatePostHttpResponse is skipped for it.
            m_UrlType = urlType;
            SftVersion = sftVer;
            SftIdentity = sftIdentity;
            switch (urlType)
            {
                case _LoginUrlType.Release:
                    m_LoginUrl = "https://api.production.example/pt.json?";
                    break;
                case _LoginUrlType.Preview:
                    m_LoginUrl = "http://preview.production.example/pt.json?";
                    break;
                case _LoginUrlType.Daily:
                    m_LoginUrl = "https://daily.production.example/pt.json?";
                    break; 
                default:
                    m_LoginUrl = "https://api.production.example/pt.json?";
                    break;
            }
        }

        /// <summary>
        /// Generic form of the wrappers for any action code. Activator.CreateInstance needs a
        /// public parameterless constructor on Rsp and runs before the try, so a missing one throws
        /// to the caller. The BaseResponse constraint is what gives access to errorMsg and success.
        /// </summary>
        public static Rsp CallRemoteInterface<Req, Rsp>(Req ReqParas, String remoteInterface, string apiVer = "1.0")
            where Req:BaseRequest
            where Rsp:BaseResponse
        {
            Rsp rsp = Activator.CreateInstance<Rsp>();
            try
            {
                string str = JsonConvert.SerializeObject(ReqParas);
                string Rspstr = GetValue(m_LoginUrl, SftVersion, remoteInterface, str, apiVer);
                rsp = JsonConvert.DeserializeObject<Rsp>(Rspstr);
                return rsp;
            }
            catch (Exception e)
            {
                rsp.errorMsg = e.Message;
                rsp.success = false;
                return rsp;
            }
        }


        /// <summary>
        /// 仅用于特定产线
        /// </summary>
        /// <param name="ReqParas"></param>
        /// <param name="apiVer"></param>
        /// <returns></returns>
        public static GetTokenInfoRspParas GetTokenInfo(GetTokenInfoReqParas ReqParas, string apiVer = "1.0")
        {
            // Fetches token information under authorize.api.token.get; the returned type follows
            // the usual success/errorMsg convention.
            GetTokenInfoRspParas rsp = new GetTokenInfoRspParas();

            try
            {
                string str = JsonConvert.SerializeObject(ReqParas);
                string Rspstr = GetValue(m_LoginUrl, SftVersion, "s.pt.dev.authorize.api.token.get", str, apiVer);
                rsp = JsonConvert.DeserializeObject<GetTokenInfoRspParas>(Rspstr);
                return rsp;
            }
            catch (Exception e)
            {
                rsp.errorMsg = e.Message;
                rsp.success = false;
                return rsp;
            }
        }


        /// <summary>
        /// 模块激活
        /// </summary>
        /// <param name="ReqParas"></param> 
        /// <param name="apiVer"></param>
        /// <returns></returns>
        public static AuthRspParas Authorize(AuthReqParas ReqParas, string apiVer = "1.0")
        {
            // Module activation under the authorize action; AuthorizeV2 and SecretChipAuthorize
            // post the same action, told apart by request layout and apiVer.
            AuthRspParas rsp = new AuthRspParas();

            try
            {
                string str = JsonConvert.SerializeObject(ReqParas);
                string Rspstr = GetValue(m_LoginUrl, SftVersion, "s.pt.dev.authorize", str, apiVer);
                rsp = JsonConvert.DeserializeObject<AuthRspParas>(Rspstr);
                return rsp;
            }
            catch (Exception e)
            {
                rsp.errorMsg = e.Message;
                rsp.success = false;
                return rsp;
            }
        }


        /// <summary>
        /// 模块激活第二版
        /// </summary>
        /// <param name="ReqParas"></param> 
        /// <param name="apiVer"></param>
        /// <returns></returns>
        public static AuthRspParas AuthorizeV2(AuthReqParasV2 ReqParas, string apiVer = "2.0")
        {
            // Same action as Authorize but with the V2 request layout and apiVer defaulting to
            // 2.0; the reply type is shared.
            AuthRspParas rsp = new AuthRspParas();

            try
            {
                string str = JsonConvert.SerializeObject(ReqParas);
                string Rspstr = GetValue(m_LoginUrl, SftVersion, "s.pt.dev.authorize", str, apiVer);
                rsp = JsonConvert.DeserializeObject<AuthRspParas>(Rspstr);
                return rsp;
            }
            catch (Exception e)
            {
                rsp.errorMsg = e.Message;
                rsp.success = false;
                return rsp;
            }
        }


        /// <summary>
        /// 制备密钥授权
        /// </summary>
        /// <param name="ReqParas"></param>
        /// <param name="apiVer"></param>
        /// <returns></returns>
        public static AuthRspParas SecretChipAuthorize(SecretChipAuthReqParas ReqParas, string apiVer = "1.0")
        {
            // Key-preparation authorisation, also under the authorize action with version 1.0, so
            // the server distinguishes it from Authorize only by the request content.
            AuthRspParas rsp = new AuthRspParas();

            try
            {
                string str = JsonConvert.SerializeObject(ReqParas);
                string Rspstr = GetValue(m_LoginUrl, SftVersion, "s.pt.dev.authorize", str, apiVer);
                rsp = JsonConvert.DeserializeObject<AuthRspParas>(Rspstr);
                return rsp;
            }
            catch (Exception e)
            {
                rsp.errorMsg = e.Message;
                rsp.success = false;
                return rsp;
            }
        }


        /// <summary>
        /// One of four methods posting the validate action; this one sends the secret-chip request
        /// layout with version 1.0.
        /// </summary>
        public static AuthValidateRspParas AuthorizeValidate_secretChip(SecretChipAuthValidateReqParas ReqParas, string apiVer = "1.0")
        {
            AuthValidateRspParas rsp = new AuthValidateRspParas();

            try
            {
                string str = JsonConvert.SerializeObject(ReqParas);
                string Rspstr = GetValue(m_LoginUrl, SftVersion, "s.pt.dev.validate", str, apiVer);
                rsp = JsonConvert.DeserializeObject<AuthValidateRspParas>(Rspstr);
                return rsp;
            }
            catch (Exception e)
            {
                rsp.errorMsg = e.Message;
                rsp.success = false;
                return rsp;
            }
        }

        /// <summary>
        /// 模块激活验证
        /// </summary>
        /// <param name="ReqParas"></param>
        /// <param name="apiVer"></param>
        /// <returns></returns>
        public static AuthValidateRspParas AuthorizeValidate(AuthValidateReqParas ReqParas, string apiVer = "1.0")
        {

            // Version 1.0 activation check; the overload below takes the V2 request and defaults
            // to 2.0, and the compiler chooses between them by request type.
            AuthValidateRspParas rsp = new AuthValidateRspParas();

            try
            {
                string str = JsonConvert.SerializeObject(ReqParas);
                string Rspstr = GetValue(m_LoginUrl, SftVersion, "s.pt.dev.validate", str, apiVer);
                rsp = JsonConvert.DeserializeObject<AuthValidateRspParas>(Rspstr);
                return rsp;
            }
            catch (Exception e)
            {
                rsp.errorMsg = e.Message;
                rsp.success = false;
                return rsp;
            }
        }

        /// <summary>
        /// 模块激活验证
        /// </summary>
        /// <param name="ReqParas"></param>
        /// <param name="apiVer"></param>
        /// <returns></returns>
        public static AuthValidateRspParas AuthorizeValidate(AuthValidateReqParasV2 ReqParas, string apiVer = "2.0")
        {

            // V2 request layout under the same validate action, apiVer defaulting to 2.0.
            AuthValidateRspParas rsp = new AuthValidateRspParas();

            try
            {
                string str = JsonConvert.SerializeObject(ReqParas);
                string Rspstr = GetValue(m_LoginUrl, SftVersion, "s.pt.dev.validate", str, apiVer);
                rsp = JsonConvert.DeserializeObject<AuthValidateRspParas>(Rspstr);
                return rsp;
            }
            catch (Exception e)
            {
                rsp.errorMsg = e.Message;
                rsp.success = false;
                return rsp;
            }
        }

        /// <summary>
        /// 模块激活验证
        /// </summary>
        /// <param name="ReqParas"></param>
        /// <param name="apiVer"></param>
        /// <returns></returns>
        public static AuthValidateRspParas AuthorizeValidateV3(AuthValidateReqParasV3 ReqParas, string apiVer = "1.0")
        {

            // Takes the V3 request layout but its apiVer default is 1.0, so callers needing a
            // different version must pass it explicitly.
            AuthValidateRspParas rsp = new AuthValidateRspParas();

            try
            {
                string str = JsonConvert.SerializeObject(ReqParas);
                string Rspstr = GetValue(m_LoginUrl, SftVersion, "s.pt.dev.validate", str, apiVer);
                rsp = JsonConvert.DeserializeObject<AuthValidateRspParas>(Rspstr);
                return rsp;
            }
            catch (Exception e)
            {
                rsp.errorMsg = e.Message;
                rsp.success = false;
                return rsp;
            }
        }


        /// <summary>
        /// 按键功能测试请求（神盾测试台）
        /// </summary>
        /// <param name="ReqParas"></param>
        /// <param name="apiVer"></param>
        /// <returns></returns>
        public static SpotTestRspParas SpotTest(SpotTestReqParas ReqParas, string apiVer = "1.0")
        {

            // Sends a key-function spot test request and returns its typed result.
            SpotTestRspParas rsp = new SpotTestRspParas();

            try
            {
                string str = JsonConvert.SerializeObject(ReqParas);
                string Rspstr = GetValue(m_LoginUrl, SftVersion, "s.pt.dev.spot.test", str, apiVer);
                rsp = JsonConvert.DeserializeObject<SpotTestRspParas>(Rspstr);
                return rsp;
            }
            catch (Exception e)
            {
                rsp.errorMsg = e.Message;
                rsp.success = false;
                return rsp;
            }
        }


        /// <summary>
        /// 通过SN+tokenId获取实体产品信息
        /// </summary>
        /// <param name="ReqParas"></param>
        /// <param name="apiVer"></param>
        /// <returns></returns>
        public static GetProdInfoRspParas GetProdInfoBySnAndTokenId(GetProdInfoReqParas ReqParas, string apiVer = "1.0")
        {

            // Looks up product information by SN and token id; CalrebexModuleGetProductInfo builds
            // its request and inspects the returned authorisation status.
            GetProdInfoRspParas rsp = new GetProdInfoRspParas();

            try
            {
                string str = JsonConvert.SerializeObject(ReqParas);
                string Rspstr = GetValue(m_LoginUrl, SftVersion, "s.pt.dev.production.info.get", str, apiVer);
                rsp = JsonConvert.DeserializeObject<GetProdInfoRspParas>(Rspstr);
                return rsp;
            }
            catch (Exception e)
            {
                rsp.errorMsg = e.Message;
                rsp.success = false;
                return rsp;
            }
        }


        /// <summary>
        /// 检查模块是否已打包/返回的result为空或者""时 为没打包 返回的result不为空则为关闭的包号
        /// </summary>
        /// <param name="ReqParas"></param>
        /// <param name="apiVer"></param>
        /// <returns></returns>
        public static PackageRspParas PackageCheck(PackageReqParas ReqParas, string apiVer = "1.0")
        {
            // Returns whether the SN is packaged: per the summary above, an empty or null result
            // means not packaged, otherwise result is the closed package number.
            PackageRspParas _ret = new PackageRspParas();

            try
            {
                string str = JsonConvert.SerializeObject(ReqParas);
                string Rspstr = GetValue(m_LoginUrl, SftVersion, "s.pt.dev.sn.package", str, apiVer);

                _ret = JsonConvert.DeserializeObject<PackageRspParas>(Rspstr);
                return _ret;
            }
            catch (Exception e)
            {
                _ret.errorMsg = e.Message;
                _ret.success = false;
                return _ret;
            }
        }


       /// <summary>
       /// confirm MAC is closed
       /// </summary>
       /// <param name="ReqParas"></param>
       /// <param name="apiVer"></param>
       /// <returns></returns>
        public static GetMACRspParas GetMac(GetMACReqParas ReqParas, string apiVer = "1.0")
        {
            // Unlike most wrappers, this catch puts the exception message into status, not
            // errorMsg, so callers of GetMac must read status on failure.
            GetMACRspParas _ret = new GetMACRspParas();

            try
            {
                string str = JsonConvert.SerializeObject(ReqParas);
                string Rspstr = GetValue(m_LoginUrl, SftVersion, "s.pt.dev.mac.get", str, apiVer);

                _ret = JsonConvert.DeserializeObject<GetMACRspParas>(Rspstr);
                return _ret;
            }
            catch (Exception e)
            {
                _ret.status = e.Message;
                _ret.success = false;
                return _ret;
            }
        }

       /// <summary>
       /// 仅授权流程使用
       /// </summary>
       /// <param name="ReqParas"></param>
       /// <param name="apiVer"></param>
       /// <returns></returns>
        public static AddAuthLogRspParas AddAuthLog(AddAuthLogReqParas ReqParas, string apiVer = "1.0")
        {
            // Adds an authorisation log entry under authorize.log.add.
            AddAuthLogRspParas _ret = new AddAuthLogRspParas();

            try
            {
                string str = JsonConvert.SerializeObject(ReqParas);
                string Rspstr = GetValue(m_LoginUrl, SftVersion, "s.pt.dev.authorize.log.add", str, apiVer);

                _ret = JsonConvert.DeserializeObject<AddAuthLogRspParas>(Rspstr);
                return _ret;
            }
            catch (Exception e)
            {
                _ret.errorMsg = e.Message;
                _ret.success = false;
                return _ret;
            }
        }

        public static SoftwareVerUpgradeRspParas SoftwareVersionUpgrade(SoftwareVerUpgradeReqParas ReqParas, string apiVer="1.0")
        {
            // Checks for a software upgrade; on exception the message goes into status, as in
            // GetMac.
            SoftwareVerUpgradeRspParas rsp = new SoftwareVerUpgradeRspParas();

            try
            {
                string str = JsonConvert.SerializeObject(ReqParas);
                string Rspstr = GetValue(m_LoginUrl, SftVersion, "s.pt.software.version.upgrade.check", str, apiVer);
                rsp = JsonConvert.DeserializeObject<SoftwareVerUpgradeRspParas>(Rspstr);
                return rsp;
            }
            catch (Exception e)
            {
                rsp.status = e.Message;
                rsp.success = false;
                return rsp;
            }
        }


        /// <summary>
        /// 通信模块 MCU/WIFI，插座 升级
        /// </summary>
        /// <param name="ReqParas"></param>
        /// <param name="apiVer"></param>
        /// <returns></returns>
        public static SoftwareVerUpgradeRspParas PlugVersionUpgrade(SoftwareVerUpgradeReqParas ReqParas, string apiVer = "1.0")
        {
            SoftwareVerUpgradeRspParas rsp = new SoftwareVerUpgradeRspParas();

            try
            {
                string str = JsonConvert.SerializeObject(ReqParas);
                // This endpoint is fixed to the Release URL whatever SetUrlSftVer chose, while
                // GetValue still picks the app key from m_UrlType, so both come from the same
                // environment only under Release.
                string url = "https://api.production.example/pt.json?";
                string Rspstr = GetValue(url, SftVersion, "s.pt.software.version.upgrade.check", str, apiVer);
                rsp = JsonConvert.DeserializeObject<SoftwareVerUpgradeRspParas>(Rspstr);
                return rsp;
            }
            catch (Exception e)
            {
                rsp.status = e.Message;
                rsp.success = false;
                return rsp;
            }
        }


  
      /// <summary>
      /// MAC权限检查
      /// </summary>
      /// <param name="ReqParas"></param>
      /// <param name="apiVer"></param>
      /// <returns></returns>
        public static CheckMacUniqueRspParas VerifyMacUnique(CheckMacUniqueReqParas ReqParas, string apiVer = "1.0")
        {
            // Checks MAC uniqueness under authorize.mac.check; exception text goes into status
            // rather than errorMsg.
            CheckMacUniqueRspParas _ret = new CheckMacUniqueRspParas();

            try
            {
                string str = JsonConvert.SerializeObject(ReqParas);
                string Rspstr = GetValue(m_LoginUrl, SftVersion, "s.pt.dev.authorize.mac.check", str, apiVer);

                _ret = JsonConvert.DeserializeObject<CheckMacUniqueRspParas>(Rspstr);
                return _ret;
            }
            catch (Exception e)
            {
                _ret.status = e.Message;
                _ret.success = false;
                return _ret;
            }
        }

       /// <summary>
       /// 添加测试文件验证记录
       /// </summary>
       /// <param name="ReqParas"></param>
       /// <param name="apiVer"></param>
       /// <returns></returns>
        public static AddTestLogRspParas AddTestLog(AddTestLogReqParas ReqParas, string apiVer= "1.0")
        {
            // Uploads a test log under production.log.test.add; ProductionTestLogUpload posts the
            // same action with its own types and version 2.0.
            AddTestLogRspParas ret = new AddTestLogRspParas();
            try
            {
                string str = JsonConvert.SerializeObject(ReqParas);
                string Rspstr = GetValue(m_LoginUrl, SftVersion, "s.pt.production.log.test.add", str, apiVer);
                ret = JsonConvert.DeserializeObject<AddTestLogRspParas>(Rspstr);
                return ret;
            }
            catch (Exception e)
            {
                ret.errorMsg = e.Message;
                ret.success = false;
                return ret;
            }
        }


        /// <summary>
        /// 中控机上产品
        /// </summary>
        /// <param name="ReqParas"></param>
        /// <param name="apiVer"></param>
        /// <returns></returns>
        public static ProdBindRspParas ProdBind(ProdBindReqParas ReqParas, string apiVer="1.0")
        { 
            // Binds a product under production.product.bind.
            ProdBindRspParas _ret = new ProdBindRspParas();
            try
            {
                string str = JsonConvert.SerializeObject(ReqParas);
                string Rspstr = GetValue(m_LoginUrl, SftVersion, "s.pt.production.product.bind", str, apiVer);
                _ret = JsonConvert.DeserializeObject<ProdBindRspParas>(Rspstr);
                return _ret;
            }
            catch (Exception e)
            {
                _ret.errorMsg = e.Message;
                _ret.success = false;
                return _ret;
            }
        }


        /// <summary>
        /// 仅授权流程使用
        /// </summary>
        /// <param name="ReqParas"></param>
        /// <param name="apiVer"></param>
        /// <returns></returns>
        public static BindMACRspParas BindMACtoUUID(BindMACReqParas ReqParas, string apiVer = "1.0")
        {
            // Binds a MAC to a UUID under authorize.mac.bind.
            BindMACRspParas _ret = new BindMACRspParas();

            try
            {
                string str = JsonConvert.SerializeObject(ReqParas);
                string Rspstr = GetValue(m_LoginUrl, SftVersion, "s.pt.dev.authorize.mac.bind", str, apiVer);

                _ret = JsonConvert.DeserializeObject<BindMACRspParas>(Rspstr);
                return _ret;
            }
            catch (Exception e)
            {
                _ret.errorMsg = e.Message;
                _ret.success = false;
                return _ret;
            }
        }

        /// <summary>
        /// 仅授权程序使用
        /// </summary>
        /// <param name="ReqParas"></param>
        /// <param name="apiVer"></param>
        /// <returns></returns>
        public static GetAuthInfoByUUIDRspParas GetAuthInfoByUUID(GetAuthInfoByUUIDReqParas ReqParas, string apiVer = "1.0")
        {
            // Fetches authorisation info by UUID under authorize.info.get.
            GetAuthInfoByUUIDRspParas _ret = new GetAuthInfoByUUIDRspParas();

            try
            {
                string str = JsonConvert.SerializeObject(ReqParas);
                string Rspstr = GetValue(m_LoginUrl, SftVersion, "s.pt.dev.authorize.info.get", str, apiVer);

                _ret = JsonConvert.DeserializeObject<GetAuthInfoByUUIDRspParas>(Rspstr);
                return _ret;
            }
            catch (Exception e)
            {
                _ret.errorMsg = e.Message;
                _ret.success = false;
                return _ret;
            }
        }


       /// <summary>
       /// 查询测试记录
       /// </summary>
       /// <param name="ReqParas"></param>
       /// <param name="apiVer"></param>
       /// <returns></returns>
        public static QueryTestLogRspParas QueryTestLog(QueryTestLogReqParas ReqParas, string apiVer = "1.0")
        {
            // Queries test log records under test.log.query.
            QueryTestLogRspParas _ret = new QueryTestLogRspParas();

            try
            {
                string str = JsonConvert.SerializeObject(ReqParas);
                string Rspstr = GetValue(m_LoginUrl, SftVersion, "s.pt.dev.test.log.query", str, apiVer);

                _ret = JsonConvert.DeserializeObject<QueryTestLogRspParas>(Rspstr);
                return _ret;
            }
            catch (Exception e)
            {
                _ret.errorMsg = e.Message;
                _ret.success = false;
                return _ret;
            }
        }


        /// <summary>
        /// 仅在生成环境打包时使用
        /// </summary>
        /// <param name="ReqParas"></param>
        /// <param name="apiVer"></param>
        /// <returns></returns>
        public static AddPackageLogRspParas AddPackageLog(AddPackageLogReqParas ReqParas, string apiVer = "1.0")
        {
            // Adds a package log entry under package.add, the same action PackModules and
            // AddPackageLog2 use.
            AddPackageLogRspParas _ret = new AddPackageLogRspParas();

            try
            {
                string str = JsonConvert.SerializeObject(ReqParas);
                string Rspstr = GetValue(m_LoginUrl, SftVersion, "s.pt.dev.package.add", str, apiVer);

                _ret = JsonConvert.DeserializeObject<AddPackageLogRspParas>(Rspstr);
                return _ret;
            }
            catch (Exception e)
            {
                _ret.errorMsg = e.Message;
                _ret.success = false;
                return _ret;
            }
        }



        /// <summary>
        /// 仅在生成环境打包时使用
        /// </summary>
        /// <param name="ReqParas"></param>
        /// <param name="apiVer"></param>
        /// <returns></returns>
        public static AddPackageLogRspParas AddPackageLog2(AddPackageLogReqParas2 ReqParas,string apiVer="2.0")
        {
            // Second package-log layout, same package.add action, apiVer defaulting to 2.0.
            AddPackageLogRspParas _ret = new AddPackageLogRspParas();

            try
            {
                string str = JsonConvert.SerializeObject(ReqParas);
                string Rspstr = GetValue(m_LoginUrl, SftVersion, "s.pt.dev.package.add", str, apiVer);

                _ret = JsonConvert.DeserializeObject<AddPackageLogRspParas>(Rspstr);
                return _ret;
            }
            catch (Exception e)
            {
                _ret.errorMsg = e.Message;
                _ret.success = false;
                return _ret;
            }
        }


        /// <summary>
        /// 仅在生成环境打包时使用
        /// </summary>
        /// <param name="ReqParas"></param>
        /// <param name="apiVer"></param>
        /// <returns></returns>
        public static QueryPackageLogRspParas QueryPackageLog(QueryPackageLogReqParas ReqParas, string apiVer="1.0")
        {
            // Queries package log entries under package.query.
            QueryPackageLogRspParas ret = new QueryPackageLogRspParas();

            try
            {
                string str = JsonConvert.SerializeObject(ReqParas);
                string Rspstr = GetValue(m_LoginUrl, SftVersion, "s.pt.dev.package.query", str, apiVer);

                ret = JsonConvert.DeserializeObject<QueryPackageLogRspParas>(Rspstr);
                return ret;
            }
            catch (Exception e)
            {
                ret.errorMsg = e.Message;
                ret.success = false;
                return ret;
            }
        }


        /// <summary>
        /// 仅在生成环境打包时使用
        /// </summary>
        /// <param name="ReqParas"></param>
        /// <param name="apiVer"></param>
        /// <returns></returns>
        public static AllocateMacSNRspParas AllocateMacSN(AllocateMacSNReqParas ReqParas, string apiVer = "1.0")
        {
             
            // This overload alone posts sn.mac.apply; the other AllocateMacSN overloads post
            // production.apply.
            AllocateMacSNRspParas _ret = new AllocateMacSNRspParas();
            try
            {
                string str = JsonConvert.SerializeObject(ReqParas);
                string Rspstr = GetValue(m_LoginUrl, SftVersion,   "s.pt.dev.sn.mac.apply", str, apiVer);
                _ret = JsonConvert.DeserializeObject<AllocateMacSNRspParas>(Rspstr);
                return _ret;
            }
            catch (Exception e)
            {
                _ret.errorMsg = e.Message;
                _ret.success = false;
                return _ret;
            }
        }


        /// <summary>
        /// 仅在生成环境打包时使用
        /// </summary>
        /// <param name="ReqParas"></param>
        /// <param name="apiVer"></param>
        /// <returns></returns>
        public static AllocateMacSNRspParas AllocateMacSN(AllocateMacSNReqParas2 ReqParas, string apiVer = "1.0")
        {

            // Request layout 2 under production.apply with apiVer defaulting to 1.0, unlike the _3
            // and _4 overloads whose defaults are 3.0 and 4.0.
            AllocateMacSNRspParas _ret = new AllocateMacSNRspParas();
            try
            {
                string str = JsonConvert.SerializeObject(ReqParas);
                string Rspstr = GetValue(m_LoginUrl, SftVersion,  "s.pt.dev.production.apply", str, apiVer);
                _ret = JsonConvert.DeserializeObject<AllocateMacSNRspParas>(Rspstr);
                return _ret;
            }
            catch (Exception e)
            {
                _ret.errorMsg = e.Message;
                _ret.success = false;
                return _ret;
            }
        }


        /// <summary>
        /// 仅在生成环境打包时使用
        /// </summary>
        /// <param name="ReqParas"></param>
        /// <param name="apiVer"></param>
        /// <returns></returns>
        public static QueryMacSNRspParas QueryMacSN(QueryMacSNReqParas ReqParas, string apiVer = "1.0")
        {

            // Queries allocated MAC and SN values under mac.sn.query; the _2 overload below sends
            // the second layout with version 2.0.
            QueryMacSNRspParas _ret = new QueryMacSNRspParas();

            try
            {
                string str = JsonConvert.SerializeObject(ReqParas);
                string Rspstr = GetValue(m_LoginUrl, SftVersion, 
                    "s.pt.dev.mac.sn.query", str, apiVer);
                 
                _ret = JsonConvert.DeserializeObject<QueryMacSNRspParas>(Rspstr);
                return _ret;
            }
            catch (Exception e)
            {
                _ret.errorMsg = e.Message;
                _ret.success = false;
                return _ret;
            }
        }


        /// <summary>
        /// 仅在生成环境打包时使用
        /// </summary>
        /// <param name="ReqParas"></param>
        /// <param name="apiVer"></param>
        /// <returns></returns>
        public static QueryMacSNRspParas QueryMacSN(QueryMacSNReqParas_2 ReqParas,string apiVer="2.0")
        {

            // Second query layout for the same mac.sn.query action, apiVer defaulting to 2.0.
            QueryMacSNRspParas _ret = new QueryMacSNRspParas();

            try
            {
                string str = JsonConvert.SerializeObject(ReqParas);
                string Rspstr = GetValue(m_LoginUrl, SftVersion, "s.pt.dev.mac.sn.query", str, apiVer);

                _ret = JsonConvert.DeserializeObject<QueryMacSNRspParas>(Rspstr);
                return _ret;
            }
            catch (Exception e)
            {
                _ret.errorMsg = e.Message;
                _ret.success = false;
                return _ret;
            }
        }


        /// <summary>
        /// 仅在生成环境打包时使用
        /// </summary>
        /// <param name="ReqParas"></param>
        /// <param name="apiVer"></param>
        /// <returns></returns>
        public static ReportPrintLogRspParas ReportPrintLog(ReportPrintLogReqParas ReqParas, string apiVer = "1.0")
        {
            // Reports that MAC/SN labels were printed under mac.sn.printed; the _2 overload sends
            // the version 2.0 layout.
            ReportPrintLogRspParas _ret = new ReportPrintLogRspParas();
            try
            {
                string str = JsonConvert.SerializeObject(ReqParas);
                string Rspstr = GetValue(m_LoginUrl, SftVersion, 
                    "s.pt.dev.mac.sn.printed", str, apiVer);
                 
                _ret = JsonConvert.DeserializeObject<ReportPrintLogRspParas>(Rspstr);
                return _ret;
            }
            catch (Exception e)
            {
                _ret.errorMsg = e.Message;
                _ret.success = false;
                return _ret;
            }
        }


        /// <summary>
        /// 仅在生成环境打包时使用
        /// </summary>
        /// <param name="ReqParas"></param>
        /// <param name="apiVer"></param>
        /// <returns></returns>
        public static ReportPrintLogRspParas ReportPrintLog(ReportPrintLogReqParas_2 ReqParas,string apiVer="2.0")
        {
            // Version 2.0 layout of the printed report, same action and response type as the
            // overload above.
            ReportPrintLogRspParas _ret = new ReportPrintLogRspParas();
            try
            {
                string str = JsonConvert.SerializeObject(ReqParas);
                string Rspstr = GetValue(m_LoginUrl, SftVersion, "s.pt.dev.mac.sn.printed", str, apiVer);

                _ret = JsonConvert.DeserializeObject<ReportPrintLogRspParas>(Rspstr);
                return _ret;
            }
            catch (Exception e)
            {
                _ret.errorMsg = e.Message;
                _ret.success = false;
                return _ret;
            }
        }


        /// <summary>
        /// 获取工单
        /// </summary>
        /// <param name="ReqParas"></param>
        /// <param name="apiVer"></param>
        /// <returns></returns>
        public static GetWorkOrderByTokenIdRspParas GetWorkOrderByTokenId(GetWorkOrderByTokenIdReqParas ReqParas, string apiVer="1.0")
        {
            // Fetches work orders by token id under production.order.query.
            GetWorkOrderByTokenIdRspParas _ret = new GetWorkOrderByTokenIdRspParas();

            try
            {
                string str = JsonConvert.SerializeObject(ReqParas);
                string Rspstr = GetValue(m_LoginUrl, SftVersion, "s.pt.dev.production.order.query", str, apiVer);

                _ret = JsonConvert.DeserializeObject<GetWorkOrderByTokenIdRspParas>(Rspstr);
                return _ret;
            }
            catch (Exception e)
            {
                _ret.errorMsg = e.Message;
                _ret.success = false;
                return _ret;
            }
        }


        /// <summary>
        /// 仅在生成环境打包时使用
        /// </summary>
        /// <param name="ReqParas"></param>
        /// <param name="apiVer"></param>
        /// <returns></returns>
        public static UnpackageRspParas Unpackage(UnpackageReqParas ReqParas, string apiVer = "1.0")
        {
            // Cancels a package under package.cancel.
            UnpackageRspParas _ret = new UnpackageRspParas();

            try
            {
                string str = JsonConvert.SerializeObject(ReqParas);
                string Rspstr = GetValue(m_LoginUrl, SftVersion, "s.pt.dev.package.cancel", str, apiVer);

                _ret = JsonConvert.DeserializeObject<UnpackageRspParas>(Rspstr);
                return _ret;
            }
            catch (Exception e)
            {
                _ret.errorMsg = e.Message;
                _ret.success = false;
                return _ret;
            }
        }


        #region private

        /// <summary>
        /// 联网流程
        /// </summary>
        /// <param name="ReqParas"></param>
        /// <param name="apiVer"></param>
        /// <returns></returns>
        public static GetAuthKeyBySnRsp GetAuthKeyBySn(GetAuthKeyBySnReq ReqParas, string apiVer = "1.0")
        {
            // Requests an auth key by SN under allocate.auth.by.sn.
            GetAuthKeyBySnRsp rsp = new GetAuthKeyBySnRsp();

            try
            {
                string str = JsonConvert.SerializeObject(ReqParas);
                string Rspstr = GetValue(m_LoginUrl, SftVersion, "s.pt.dev.allocate.auth.by.sn", str, apiVer);
                rsp = JsonConvert.DeserializeObject<GetAuthKeyBySnRsp>(Rspstr);
                return rsp;
            }
            catch (Exception e)
            {
                rsp.errorMsg = e.Message;
                rsp.success = false;
                return rsp;
            }
        }


        /// <summary>
        /// 获取卡信息
        /// </summary>
        /// <param name="ReqParas"></param>
        /// <param name="apiVer"></param>
        /// <returns></returns>
        public static GetHomeKitDataRsp  GetHomeKitData(GetHomeKitDataReq ReqParas, string apiVer = "1.0")
        {
            // Fetches card (HomeKit) data by SN under homekit.get.by.sn; ReportHomekitDataUsed
            // reports the matching result afterwards.
            GetHomeKitDataRsp rsp = new GetHomeKitDataRsp();

            try
            {
                string str = JsonConvert.SerializeObject(ReqParas);
                string Rspstr = GetValue(m_LoginUrl, SftVersion, "s.pt.dev.homekit.get.by.sn", str, apiVer);
                rsp = JsonConvert.DeserializeObject<GetHomeKitDataRsp>(Rspstr);
                return rsp;
            }
            catch (Exception e)
            {
                rsp.errorMsg = e.Message;
                rsp.success = false;
                return rsp;
            }
        }


        /// <summary>
        /// 匹配成功上报
        /// </summary>
        /// <param name="ReqParas"></param>
        /// <param name="apiVer"></param>
        /// <returns></returns>
        public static ReportHomekitDataUsedRsp ReportHomekitDataUsed(ReportHomekitDataUsedReq ReqParas, string apiVer = "1.0")
        {
            // Reports that HomeKit data was matched and used, under homekit.atoken.used.
            ReportHomekitDataUsedRsp rsp = new ReportHomekitDataUsedRsp();

            try
            {
                string str = JsonConvert.SerializeObject(ReqParas);
                string Rspstr = GetValue(m_LoginUrl, SftVersion, "s.pt.dev.homekit.atoken.used", str, apiVer);
                rsp = JsonConvert.DeserializeObject<ReportHomekitDataUsedRsp>(Rspstr);
                return rsp;
            }
            catch (Exception e)
            {
                rsp.errorMsg = e.Message;
                rsp.success = false;
                return rsp;
            }
        }


        /// <summary>
        /// Same action as GetCraftLine, typed with the route request and response classes.
        /// </summary>
        public static GetCraftRouteRsp GetCraftRoute(GetCraftRouteReq ReqParas, string apiVer = "1.0")
        {
            GetCraftRouteRsp rsp = new GetCraftRouteRsp();

            try
            {
                string str = JsonConvert.SerializeObject(ReqParas);
                string Rspstr = GetValue(m_LoginUrl, SftVersion, "s.pt.dev.production.craft.line.get", str, apiVer);
                rsp = JsonConvert.DeserializeObject<GetCraftRouteRsp>(Rspstr);
                return rsp;
            }
            catch (Exception e)
            {
                rsp.errorMsg = e.Message;
                rsp.success = false;
                return rsp;
            }
        }

        /// <summary>
        /// Same action as CheckPreviousNode, typed with the route classes.
        /// </summary>
        public static CheckPreviousCraftRouteNodeRsp CheckPreviousCraftRouteNode(CheckPreviousCraftRouteNodeReq ReqParas, string apiVer = "1.0")
        {
            CheckPreviousCraftRouteNodeRsp rsp = new CheckPreviousCraftRouteNodeRsp();

            try
            {
                string str = JsonConvert.SerializeObject(ReqParas);
                string Rspstr = GetValue(m_LoginUrl, SftVersion, "s.pt.dev.check.previous.node.ispassed", str, apiVer);
                rsp = JsonConvert.DeserializeObject<CheckPreviousCraftRouteNodeRsp>(Rspstr);
                return rsp;
            }
            catch (Exception e)
            {
                rsp.errorMsg = e.Message;
                rsp.success = false;
                return rsp;
            }
        }

        /// <summary>
        /// Marks a route node passed under node.passed, not the production.node.passed action
        /// ProductionNodePass uses.
        /// </summary>
        public static SetCraftRouteNodePassedRsp SetCraftRouteNodePassed(SetCraftRouteNodePassedReq ReqParas, string apiVer = "1.0")
        {
            SetCraftRouteNodePassedRsp rsp = new SetCraftRouteNodePassedRsp();

            try
            {
                string str = JsonConvert.SerializeObject(ReqParas);
                string Rspstr = GetValue(m_LoginUrl, SftVersion, "s.pt.dev.node.passed", str, apiVer);
                rsp = JsonConvert.DeserializeObject<SetCraftRouteNodePassedRsp>(Rspstr);
                return rsp;
            }
            catch (Exception e)
            {
                rsp.errorMsg = e.Message;
                rsp.success = false;
                return rsp;
            }
        }

        /// <summary>
        /// Same action as GetCraftFileUrl, typed for test sequence files.
        /// </summary>
        public static GetTestSequenceFileUrlRsp GetTestSequenceFileUrl(GetTestSequenceFileUrlReq ReqParas, string apiVer = "1.0")
        {
            GetTestSequenceFileUrlRsp rsp = new GetTestSequenceFileUrlRsp();

            try
            {
                string str = JsonConvert.SerializeObject(ReqParas);
                string Rspstr = GetValue(m_LoginUrl, SftVersion, "s.pt.dev.craft.file.url.get", str, apiVer);
                rsp = JsonConvert.DeserializeObject<GetTestSequenceFileUrlRsp>(Rspstr);
                return rsp;
            }
            catch (Exception e)
            {
                rsp.errorMsg = e.Message;
                rsp.success = false;
                return rsp;
            }
        }


        /// <summary>
        /// 检查某个工艺路线节点是否已经测试通过
        /// </summary>
        /// <param name="ReqParas"></param>
        /// <param name="apiVer"></param>
        /// <returns></returns>
        public static CheckCraftRouteNodeRsp CheckCraftRouteNode(CheckCraftRouteNodeReq ReqParas, string apiVer = "1.0")
        {
            // Asks whether a given route node has passed; this action code is written
            // check.node.isPassed with a capital P and is sent exactly so.
            CheckCraftRouteNodeRsp rsp = new CheckCraftRouteNodeRsp();

            try
            {
                string str = JsonConvert.SerializeObject(ReqParas);
                string Rspstr = GetValue(m_LoginUrl, SftVersion, "s.pt.dev.check.node.isPassed", str, apiVer);
                rsp = JsonConvert.DeserializeObject<CheckCraftRouteNodeRsp>(Rspstr);
                return rsp;
            }
            catch (Exception e)
            {
                rsp.errorMsg = e.Message;
                rsp.success = false;
                return rsp;
            }
        }

        /// <summary>
        /// 清除某个工艺路线节点测试通过状态
        /// </summary>
        /// <param name="ReqParas"></param>
        /// <param name="apiVer"></param>
        /// <returns></returns>
        public static ClearCraftRouteNodeRsp ClearCraftRouteNode(ClearCraftRouteNodeReq ReqParas, string apiVer = "1.0")
        {
            // Clears a route node's passed state under clear.node.passed, the counterpart of
            // SetCraftRouteNodePassed.
            ClearCraftRouteNodeRsp rsp = new ClearCraftRouteNodeRsp();

            try
            {
                string str = JsonConvert.SerializeObject(ReqParas);
                string Rspstr = GetValue(m_LoginUrl, SftVersion, "s.pt.dev.clear.node.passed", str, apiVer);
                rsp = JsonConvert.DeserializeObject<ClearCraftRouteNodeRsp>(Rspstr);
                return rsp;
            }
            catch (Exception e)
            {
                rsp.errorMsg = e.Message;
                rsp.success = false;
                return rsp;
            }
        }

        /// <summary>
        /// 通过muid和token id获取MAC
        /// </summary>
        /// <param name="ReqParas"></param>
        /// <param name="apiVer"></param>
        /// <returns></returns>
        public static GetMacByMuidRsp GetMacByMuid(GetMacByMuidReq ReqParas, string apiVer = "1.0")
        {
            // Looks up a MAC by muid and token under get.mac.by.muid.and.token.
            GetMacByMuidRsp rsp = new GetMacByMuidRsp();

            try
            {
                string str = JsonConvert.SerializeObject(ReqParas);
                string Rspstr = GetValue(m_LoginUrl, SftVersion, "s.pt.dev.get.mac.by.muid.and.token", str, apiVer);
                rsp = JsonConvert.DeserializeObject<GetMacByMuidRsp>(Rspstr);
                return rsp;
            }
            catch (Exception e)
            {
                rsp.errorMsg = e.Message;
                rsp.success = false;
                return rsp;
            }
        }

        /// <summary>
        /// 获取模块签名
        /// </summary>
        /// <param name="ReqParas"></param>
        /// <param name="apiVer"></param>
        /// <returns></returns>
       public static GetModuleSignRspParas GetModuleSign(GetModuleSignReqParas ReqParas, string apiVer="1.0")
        {
            // Fetches a module signature under production.module.sign.get.
            GetModuleSignRspParas ret = new GetModuleSignRspParas();
            try
            {
                string str = JsonConvert.SerializeObject(ReqParas);
                string Rspstr = GetValue(m_LoginUrl, SftVersion, "s.pt.dev.production.module.sign.get", str, apiVer);
                ret = JsonConvert.DeserializeObject<GetModuleSignRspParas>(Rspstr);
                return ret;
            }
            catch (Exception e)
            {
                ret.errorMsg = e.Message;
                ret.success = false;
                return ret;
            }
        }

        /// <summary>
        /// 产线测试完成后上报
        /// </summary>
        /// <param name="ReqParas"></param>
        /// <param name="apiVer"></param>
        /// <returns></returns>
       public static ProductionTestLogUploadRsp ProductionTestLogUpload(ProductionTestLogUploadReq ReqParas, string apiVer="2.0")
       {
           // Uploads the end-of-line test log under the same action as AddTestLog, with apiVer
           // defaulting to 2.0.
           ProductionTestLogUploadRsp rsp = new ProductionTestLogUploadRsp();

           try
           {
               string str = JsonConvert.SerializeObject(ReqParas);
               string Rspstr = GetValue(m_LoginUrl, SftVersion, "s.pt.production.log.test.add", str, apiVer);
               rsp = JsonConvert.DeserializeObject<ProductionTestLogUploadRsp>(Rspstr);
               return rsp;
           }
           catch (Exception e)
           {
               rsp.errorMsg = e.Message;
               rsp.success = false;
               return rsp;
           }
       }
        #endregion

       private static GetLoginTokenRsp GetLoginToken(GetLoginTokenReq ReqParas, string apiVer = "1.0")
       {


           // First step of UserLogin: signed without a session because UserLogin has just cleared
           // sessionId; the reply carries a one-time token and a public key for encrypting the
           // password.
           GetLoginTokenRsp ret = new GetLoginTokenRsp();
           try
           {
               string str = JsonConvert.SerializeObject(ReqParas);
               string Rspstr = GetValue(m_LoginUrl, SftVersion, "s.pt.dev.production.login.token.get", str, apiVer);
               ret = JsonConvert.DeserializeObject<GetLoginTokenRsp>(Rspstr);
               return ret;
           }
           catch (Exception e)
           {
               ret.errorMsg = e.Message;
               ret.success = false;
               return ret;
           }
       }

      private static string EncryptPassword(string pwd,string publickKey)
       {
           // The server's key arrives as base64 DER; RSAPublicKeyJava2DotNet turns it into the XML
           // form RSACryptoServiceProvider accepts.
           string str = RSAPublicKeyJava2DotNet(publickKey);
            System.Security.Cryptography.RSACryptoServiceProvider rsa=new System.Security.Cryptography.RSACryptoServiceProvider();
            rsa.FromXmlString(str);
           byte[] chars = Encoding.Default.GetBytes(pwd);
            // false selects PKCS#1 v1.5 padding rather than OAEP; the password bytes come from
            // Encoding.Default, and the ciphertext is returned as base64.
            byte[] cipherbytes = rsa.Encrypt(chars, false);
            return Convert.ToBase64String(cipherbytes);
       }


        public static UserLoginRspParas UserLogin(UserLoginReqParas ReqParas,  string apiVer = "1.0")
        {
            // Cleared first so the token request and the login request are signed without a stale
            // sid, and so a failed login leaves no session behind.
            sessionId = "";
            UserLoginRspParas ret = new UserLoginRspParas();
            GetLoginTokenReq tokenReq = new GetLoginTokenReq();
            tokenReq.username = ReqParas.username;
             GetLoginTokenRsp tokenRsp = GetLoginToken(tokenReq);
             if (tokenRsp.success)
             {
                 // The caller's request object is changed in place: token is set and password
                 // replaced by its encrypted form, so reusing the same object for a second login
                 // would encrypt the already-encrypted password.
                 ReqParas.token = tokenRsp.result.token;
                 // EncryptPassword runs before the try below, so a malformed public key throws to
                 // the caller instead of coming back as a failed response.
                 ReqParas.password = EncryptPassword( ReqParas.password, tokenRsp.result.publicKey);

             }
             else
             {
                 ret.errorMsg = tokenRsp.errorMsg;
                 ret.success = false;
                 return ret;
             }

            // The login action is excluded from request logging in GetValue, although its reply is
            // still logged.
            try
            {
                
                string str = JsonConvert.SerializeObject(ReqParas);
                string Rspstr = GetValue(m_LoginUrl, SftVersion, "s.pt.dev.production.user.login", str, apiVer);
                ret = JsonConvert.DeserializeObject<UserLoginRspParas>(Rspstr);
                // Only a successful login sets sessionId, which every later GetValue call then
                // signs and sends.
                if (ret.success)
                    sessionId = ret.result.sessionId;
                return ret;
            }
            catch (Exception e)
            {
                ret.errorMsg = e.Message;
                ret.success = false;
                return ret;
            }
        }

      
        /// <summary>
        /// Posts under s.pt.test.user.loginout, which GetValue does log; sessionId is left as it
        /// is, and the next UserLogin is what clears it.
        /// </summary>
        public static UserLogoutRspParas UserLogout(UserLogoutReqParas ReqParas, string apiVer = "1.0")
        {
            UserLogoutRspParas ret = new UserLogoutRspParas();

            try
            {
                string str = JsonConvert.SerializeObject(ReqParas);
                string Rspstr = GetValue(m_LoginUrl, SftVersion, "s.pt.test.user.loginout", str, apiVer);
                ret = JsonConvert.DeserializeObject<UserLogoutRspParas>(Rspstr);
                return ret;
            }
            catch (Exception e)
            {
                ret.errorMsg = e.Message;
                ret.success = false;
                return ret;
            }
        }



        /// <summary>
        /// Parses a base64 DER public key with BouncyCastle and writes the RSAKeyValue XML that
        /// .NET expects. ToByteArrayUnsigned drops the leading zero sign byte BigInteger may carry,
        /// since the XML holds unsigned big-endian values. A key that is not RSA makes the cast
        /// throw.
        /// </summary>
        public static string RSAPublicKeyJava2DotNet(string publicKey)
        {
            RsaKeyParameters publicKeyParam = (RsaKeyParameters)PublicKeyFactory.CreateKey(Convert.FromBase64String(publicKey));
            return string.Format("<RSAKeyValue><Modulus>{0}</Modulus><Exponent>{1}</Exponent></RSAKeyValue>",
                Convert.ToBase64String(publicKeyParam.Modulus.ToByteArrayUnsigned()),
                Convert.ToBase64String(publicKeyParam.Exponent.ToByteArrayUnsigned()));
        }

        /// <summary>
        /// 如果要支持新版Java生成的密钥的话需要做转换，旧版的不需要转换
        /// </summary>
        /// <param name="privateKey"></param>
        /// <returns></returns>
        public static string RSAPrivateKeyJava2DotNet(string privateKey)
        {
            // Same conversion for a base64 private key; the cast requires CRT parameters, so a key
            // without P, Q, DP, DQ and QInv throws InvalidCastException. Exponent is the private
            // exponent and becomes D, while PublicExponent becomes Exponent.
            RsaPrivateCrtKeyParameters privateKeyParam = (RsaPrivateCrtKeyParameters)PrivateKeyFactory.CreateKey(Convert.FromBase64String(privateKey));

            return string.Format("<RSAKeyValue><Modulus>{0}</Modulus><Exponent>{1}</Exponent><P>{2}</P><Q>{3}</Q><DP>{4}</DP><DQ>{5}</DQ><InverseQ>{6}</InverseQ><D>{7}</D></RSAKeyValue>",
                Convert.ToBase64String(privateKeyParam.Modulus.ToByteArrayUnsigned()),
                Convert.ToBase64String(privateKeyParam.PublicExponent.ToByteArrayUnsigned()),
                Convert.ToBase64String(privateKeyParam.P.ToByteArrayUnsigned()),
                Convert.ToBase64String(privateKeyParam.Q.ToByteArrayUnsigned()),
                Convert.ToBase64String(privateKeyParam.DP.ToByteArrayUnsigned()),
                Convert.ToBase64String(privateKeyParam.DQ.ToByteArrayUnsigned()),
                Convert.ToBase64String(privateKeyParam.QInv.ToByteArrayUnsigned()),
                Convert.ToBase64String(privateKeyParam.Exponent.ToByteArrayUnsigned()));
        }

        /// <summary>
        /// Queues a download and starts the worker if it is idle. The returned success only means
        /// the task was queued; the outcome arrives through the workComplete handler as a bool
        /// Result.
        /// </summary>
        public DownloadFileRspParas DownloadFile(DownloadFileReqParas ReqParas, string apiVer = "1.0")
        {
            CalrebexLoger.WriteLine("start to download ...");
            DownloadFileRspParas rsp = new DownloadFileRspParas();

            // The request fields are copied into a new object so that later changes to the
            // caller's object do not alter the queued task.
            DownloadFileReqParas d = new DownloadFileReqParas();
            d.url = ReqParas.url;
            d.md5 = ReqParas.md5;
            d.DestinationFile = ReqParas.DestinationFile;
            d.fileSize = ReqParas.fileSize;
            d.processChanged = ReqParas.processChanged;
            d.workComplete = ReqParas.workComplete;
            DownloadTasks.Add(d);

            // Handlers are wired only when a new worker is created, so while a worker exists the
            // processChanged and workComplete of later calls are ignored; the worker is discarded
            // when its queue ends.
            if (DloadFileWork == null)
            {
                DloadFileWork = new BackgroundWorker();
                CalrebexLoger.WriteLine("start to dowork ...");
                DloadFileWork.DoWork += new DoWorkEventHandler(DloadFileWork_DoWork);
                DloadFileWork.WorkerReportsProgress = false;
                DloadFileWork.WorkerSupportsCancellation = true;
                if (ReqParas.processChanged != null)
                {
                    DloadFileWork.WorkerReportsProgress = true;
                    DloadFileWork.ProgressChanged += new ProgressChangedEventHandler(ReqParas.processChanged.Invoke);
                }
                if(ReqParas.workComplete!= null)
                {
                    DloadFileWork.RunWorkerCompleted += new RunWorkerCompletedEventHandler(ReqParas.workComplete.Invoke);
                }
            }

            // If the worker is already running, the new task is simply left in the queue and its
            // loop reaches it.
            if (!DloadFileWork.IsBusy)
                DloadFileWork.RunWorkerAsync();

            rsp.success = true;
            return rsp;
        }

            static readonly int MaxDownloadThreads = 5;

          /// <summary>
          /// Created lazily by DownloadFile and set back to null at the end of
          /// DloadFileWork_DoWork, so each batch of queued downloads gets a fresh worker.
          /// </summary>
          BackgroundWorker DloadFileWork = null;
          /// <summary>
          /// FIFO queue: the worker always processes index 0 and removes it only after a successful
          /// MD5 check.
          /// </summary>
          List<DownloadFileReqParas> DownloadTasks = new List<DownloadFileReqParas>();
        /// <summary>
        /// Runs on the worker thread and downloads queued files one at a time until the queue is
        /// empty, an MD5 check fails or an exception occurs; the latter two clear the whole
        /// remaining queue.
        /// </summary>
        private void DloadFileWork_DoWork(object sender, DoWorkEventArgs e)
        {
            bool ret = false;
            // The count is re-read each pass, so tasks added by DownloadFile while this loop runs
            // are processed in the same batch.
            while (DownloadTasks.Count > 0)
            {
                try
                {
                    Object[] objs = new Object[2];
                    string url = DownloadTasks[0].url;
                    string md5 = DownloadTasks[0].md5;
                    int fileSize = DownloadTasks[0].fileSize;
                    string filename = DownloadTasks[0].DestinationFile;
                    // Plain GET with no proxy and the default timeout; it does not go through the
                    // signing in GetValue.
                    HttpWebRequest hr = (HttpWebRequest)WebRequest.Create(url);

                    hr.Proxy = null;

                    using HttpWebResponse res = hr.GetResponse() as HttpWebResponse;
                    using Stream s = res.GetResponseStream();
                    // ContentLength is the size the server declares; the percentage below divides
                    // by it.
                    long totalBytes = res.ContentLength;
                    long currentBytes = 0;

                    using Stream stream = new FileStream(filename, FileMode.Create);
                    // The destination opened just above uses FileMode.Create, which replaces any
                    // existing file; data is copied in 1024-byte chunks.
                    byte[] buffer = new byte[1024];

                    // The first chunk is read before the loop so the loop can stop as soon as Read
                    // returns 0.
                    int byteRead = s.Read(buffer, 0, buffer.Length);
                    currentBytes += byteRead;
                    CalrebexLoger.WriteLine(url);
                    int lastProcess = -1;

                    while (byteRead > 0)
                    {
                        stream.Write(buffer, 0, byteRead);
                        byteRead = s.Read(buffer, 0, buffer.Length);
                        currentBytes += byteRead;

                        // Example: 300 of 1200 bytes gives 25; 1190 of 1200 gives 99, capped to 95
                        // so 100 is reported only after the MD5 check passes.
                        int process = (int)((currentBytes * 100) / totalBytes);
                        if (process > 95)
                            process = 95;

                        // Progress is reported only when the percentage rises, with the message
                        // and url in objs; the same array is reused for every report.
                        if (process > lastProcess)
                        {
                            objs[0] = string.Format("文件正在下载{0}%...", process);
                            objs[1] = url;
                            if (DloadFileWork.WorkerReportsProgress)
                                DloadFileWork.ReportProgress(process, objs);

                            lastProcess = process;
                        // Logs only when a newly reached percentage is a multiple of 5; since the
                        // value can jump, some multiples are never logged.
                        if (process % 5 == 0)
                        {
                            CalrebexLoger.WriteLine(string.Format("文件正在下载{0}%...", process));
                        }
                        }

                    }
                    // Both streams are closed explicitly so the file is complete before
                    // MD5EncryptFile reads it back; the using declarations dispose them again
                    // later without effect.
                    stream.Close();
                    s.Close();

                    string md5_l = MD5EncryptFile(filename);
                    // The expected hash is compared case-sensitively with the lowercase hex from
                    // MD5EncryptFile; the literal "NONE" skips verification.
                    if (md5_l != md5 && md5!= "NONE")
                    {
                        File.Delete(filename);
                        objs[0] = "文件校验失败！请重新下载（已删除）...";
                        CalrebexLoger.WriteLine("file download fail.");
                        if (DloadFileWork.WorkerReportsProgress)
                            DloadFileWork.ReportProgress(90, objs);
                      
                        // One bad file abandons every remaining task, including those queued after
                        // it, and ends the loop with a false result.
                        DownloadTasks.Clear();
                        ret = false;
                        break;
                    }
                    else
                    {
                        
                        objs[0] = "文件下载成功！";
                        CalrebexLoger.WriteLine("file download ok.");
                        if (DloadFileWork.WorkerReportsProgress )
                            DloadFileWork.ReportProgress(100, objs);
                        DownloadTasks.RemoveAt(0);
                    }


                    // Set after each successful file, so when the loop ends normally the result
                    // reflects the last task processed.
                    ret = true;
               
                }
                catch (Exception E)
                {
                    // Any network or file error also empties the queue and ends the batch with
                    // false; the partial file is left on disk.
                    ret = false;
                    CalrebexLoger.WriteLine("download file err:" + E.Message);
                    DownloadTasks.Clear();
                    break;
                }
            }
            // e.Result becomes the Result seen by the workComplete handler attached as
            // RunWorkerCompleted.
            e.Result = ret;
            DownloadTasks.Clear();
            // Disposing and nulling the worker makes the next DownloadFile create a new one and
            // attach that call's handlers.
            DloadFileWork.Dispose();
            DloadFileWork = null;

        }

        /// <summary>
        /// Reads the whole file into memory and returns its MD5 as 32 lowercase hex characters, the
        /// format DloadFileWork_DoWork compares against.
        /// </summary>
        public static string MD5EncryptFile(string path)
        {
            byte[] data = File.ReadAllBytes(path);

            System.Security.Cryptography.MD5 md5 = new MD5CryptoServiceProvider();
            byte[] result = md5.ComputeHash(data);
            string str = "";
            for (int i = 0; i < result.Length; i++)
                str += result[i].ToString("x2");
            return str;
        }


        /// <summary>
        /// 产线下载图像数据
        /// </summary>
        /// <param name="ReqParas"></param>
        /// <param name="apiVer"></param>
        /// <returns></returns>
        public static GetMeansFileRsp GetMeansFile(MeansFileGetReq ReqParas, string apiVer = "1.0")
        {
            // Downloads image data for the production line under means.file.get.
            GetMeansFileRsp rsp = new GetMeansFileRsp();

            try
            {
                string str = JsonConvert.SerializeObject(ReqParas);
                string Rspstr = GetValue(m_LoginUrl, SftVersion, "s.pt.dev.means.file.get", str, apiVer);
                rsp = JsonConvert.DeserializeObject<GetMeansFileRsp>(Rspstr);
                return rsp;
            }
            catch (Exception e)
            {
                rsp.errorMsg = e.Message;
                rsp.success = false;
                return rsp;
            }
        }

        /// <summary>
        /// 产线获取图像模版列表
        /// </summary>
        /// <param name="ReqParas"></param>
        /// <param name="apiVer"></param>
        /// <returns></returns>
        public static GetMeansTypeListRsp GetMeansTypeList(GetMeansTypeListReq ReqParas, string apiVer = "1.0")
        {
            // Lists image template types under means.type.list.
            GetMeansTypeListRsp rsp = new GetMeansTypeListRsp();

            try
            {
                string str = JsonConvert.SerializeObject(ReqParas);
                string Rspstr = GetValue(m_LoginUrl, SftVersion, "s.pt.dev.means.type.list", str, apiVer);
                rsp = JsonConvert.DeserializeObject<GetMeansTypeListRsp>(Rspstr);
                return rsp;
            }
            catch (Exception e)
            {
                rsp.errorMsg = e.Message;
                rsp.success = false;
                return rsp;
            }
        }


        /// <summary>
        /// 暂时不要用（神盾终端）
        /// </summary>
        /// <param name="ReqParas"></param> 
        /// <param name="apiVer"></param>
        /// <returns></returns>
        public static PackageChildrenQueryRsp PackageChildrenQuery(
            PackageChildrenQueryReq ReqParas, string apiVer = "1.0")
        {
            // Queries the children of a package under package.children.query.
            PackageChildrenQueryRsp rsp = new PackageChildrenQueryRsp();

            try
            {
                string str = JsonConvert.SerializeObject(ReqParas);
                string Rspstr = GetValue(m_LoginUrl, SftVersion, "s.pt.dev.package.children.query", str, apiVer);
                rsp = JsonConvert.DeserializeObject<PackageChildrenQueryRsp>(Rspstr);
                return rsp;
            }
            catch (Exception e)
            {
                rsp.errorMsg = e.Message;
                rsp.success = false;
                return rsp;
            }

        }


        /// <summary>
        /// 获取固件下载地址
        /// </summary>
        /// <param name="ReqParas"></param>
        /// <param name="apiVer"></param>
        /// <returns></returns>
        public static GetBomFileInfoRspParas GetBomFileInfo(GetBomFileInfoReqParas ReqParas, string apiVer = "1.0")
        {


            // Fetches the firmware (BOM file) download address under bom.download.url.get;
            // fetching the file itself goes through DownloadFile.
            GetBomFileInfoRspParas rsp = new GetBomFileInfoRspParas();

            try
            {
                string str = JsonConvert.SerializeObject(ReqParas);
                string Rspstr = GetValue(m_LoginUrl, SftVersion, "s.pt.dev.bom.download.url.get", str, apiVer);
                rsp = JsonConvert.DeserializeObject<GetBomFileInfoRspParas>(Rspstr);
                return rsp;
            }
            catch (Exception e)
            {
                rsp.errorMsg = e.Message;
                rsp.success = false;
                return rsp;
            }
        }
    }
}
