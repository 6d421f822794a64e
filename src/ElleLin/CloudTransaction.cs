/*
 * Plain data classes for the cloud calls. Request types derive from BaseRequest; response types
 * derive from BaseResponse, so all of them carry success, errorCode and errorMsg. The last region
 * holds the objects nested in some responses' result field. The classes hold public fields only
 * and no logic, so their field names and types alone decide the JSON they map to.
 */
using System.ComponentModel;

namespace ElleLin
{
    // The parameters of the calls CalrebexCloudIf makes, with the fields the client itself reads or
    // writes; the cloud's other fields pass through GetValue's JSON untouched.

    #region 请求参数
    public class AddAuthLogReqParas : BaseRequest
    {
    }

    /// <summary>
    /// Declares no fields, as do most request classes here; Json.NET writes an instance of such a
    /// class as {}.
    /// </summary>
    public class AddPackageLogReqParas : BaseRequest
    {
    }

    public class AddPackageLogReqParas2 : BaseRequest
    {
    }

    public class AddTestLogReqParas : BaseRequest
    {
    }

    public class AllocateMacSNReqParas : BaseRequest
    {
    }

    public class AllocateMacSNReqParas2 : BaseRequest
    {
    }

    public class AuthReqParas : BaseRequest
    {
    }

    public class AuthReqParasV2 : BaseRequest
    {
    }

    public class SecretChipAuthReqParas : BaseRequest
    {
    }

    public class AuthValidateReqParas : BaseRequest
    {
    }

    public class AuthValidateReqParasV2 : BaseRequest
    {
    }

    public class AuthValidateReqParasV3 : BaseRequest
    {
    }

    public class SecretChipAuthValidateReqParas : BaseRequest
    {
    }

    public class BindMACReqParas : BaseRequest
    {
    }

    public class BindSNReqParas : BaseRequest
    {
    }

    public class BindSNToNewPIDReqParas : BaseRequest
    {
    }

    public class CheckCraftRouteNodeReq : BaseRequest
    {
    }

    public class CheckMacUniqueReqParas : BaseRequest
    {
    }

    public class CheckPreviousCraftRouteNodeReq : BaseRequest
    {
    }

    public class CheckPreviousNodeReqPara : BaseRequest
    {
    }

    public class ClearCraftRouteNodeReq : BaseRequest
    {
    }

    public class CloseModulePackReqParas : BaseRequest
    {
    }

    /// <summary>
    /// The only request here with delegate fields as well as data. The handlers use
    /// BackgroundWorker's event types, so progress and completion reach the caller as
    /// ProgressChangedEventArgs and RunWorkerCompletedEventArgs.
    /// </summary>
    public class DownloadFileReqParas : BaseRequest
    {
        public string url;

        public string md5;

        public string DestinationFile;

        /// <summary>
        /// An int, so a size above 2,147,483,647 bytes does not fit; it is 0 when nothing sets it.
        /// </summary>
        public int fileSize;

        /// <summary>
        /// Has the signature of BackgroundWorker.ProgressChanged: a handler receives the sender and
        /// a ProgressChangedEventArgs whose ProgressPercentage carries the reported value.
        /// </summary>
        public ProgressChangedEventHandler processChanged;

        /// <summary>
        /// Has the signature of BackgroundWorker.RunWorkerCompleted. Reading Result on its
        /// RunWorkerCompletedEventArgs throws when Error is set, so a handler checks Error and
        /// Cancelled first.
        /// </summary>
        public RunWorkerCompletedEventHandler workComplete;
    }

    public class GetAuthInfoByUUIDReqParas : BaseRequest
    {
    }

    public class GetAuthKeyBySnReq : BaseRequest
    {
    }

    public class GetBomFileInfoReqParas : BaseRequest
    {
    }

    public class GetCraftFileUrlReqPara : BaseRequest
    {
    }

    public class GetCraftLineReqPara : BaseRequest
    {
    }

    public class GetCraftRouteReq : BaseRequest
    {
    }

    public class GetHomeKitDataReq : BaseRequest
    {
    }

    public class GetLabelTemplateReqParas : BaseRequest
    {
    }

    public class GetMACReqParas : BaseRequest
    {
    }

    public class GetMacByMuidReq : BaseRequest
    {
    }

    public class MeansFileGetReq : BaseRequest
    {
    }

    public class GetMeansTypeListReq : BaseRequest
    {
    }

    public class GetModuleSignReqParas : BaseRequest
    {
    }

    public class GetProdInfoReqParas : BaseRequest
    {
        /// <summary>
        /// By default Json.NET uses public field names verbatim as JSON keys, so renaming sn or
        /// tokenId here changes the keys the cloud receives.
        /// </summary>
        public string sn;

        public string tokenId;
    }

    public class GetSecretKeyReqParas : BaseRequest
    {
    }

    public class GetTestSequenceFileUrlReq : BaseRequest
    {
    }

    public class GetTokenInfoReqParas : BaseRequest
    {
    }

    public class GetWorkOrderByTokenIdReqParas : BaseRequest
    {
    }

    public class ModulePackageCheckReqParas : BaseRequest
    {
    }

    public class PackModuleReqParas : BaseRequest
    {
    }

    /// <summary>
    /// Has the same two fields as GetProdInfoReqParas but is a separate type.
    /// </summary>
    public class PackageReqParas : BaseRequest
    {
        public string sn;

        public string tokenId;
    }

    public class ProdBindReqParas : BaseRequest
    {
    }

    public class ProductionNodeFailReqPara : BaseRequest
    {
    }

    public class ProductionNodePassReqPara : BaseRequest
    {
    }

    public class ProductionReportReq : BaseRequest
    {
    }

    public class ProductionTestLogUploadReq : BaseRequest
    {
    }

    public class QueryMacSNReqParas : BaseRequest
    {
    }

    public class QueryMacSNReqParas_2 : BaseRequest
    {
    }

    public class QueryPackageLogReqParas : BaseRequest
    {
    }

    public class QueryReviewOrderReqParas : BaseRequest
    {
    }

    public class QueryTestLogReqParas : BaseRequest
    {
    }

    public class ReportHomekitDataUsedReq : BaseRequest
    {
    }

    public class ReportPrintLogReqParas : BaseRequest
    {
    }

    public class ReportPrintLogReqParas_2 : BaseRequest
    {
    }

    public class ReviewOrderSubmitReqParas : BaseRequest
    {
    }

    public class SecretAuthReqParas : BaseRequest
    {
    }

    public class SetCraftRouteNodePassedReq : BaseRequest
    {
    }

    public class SoftwareVerUpgradeReqParas : BaseRequest
    {
    }

    public class SpotTestReqParas : BaseRequest
    {
    }

    public class UnbindSNReqParas : BaseRequest
    {
    }

    public class UnpackageReqParas : BaseRequest
    {
    }

    public class UserLoginReqParas : BaseRequest
    {
        /// <summary>
        /// All three fields are plain strings; with Json.NET's default settings, any left unset are
        /// written as null.
        /// </summary>
        public string username;

        public string password;

        public string token;
    }

    public class UserLogoutReqParas : BaseRequest
    {
    }

    public class GetLoginTokenReq : BaseRequest
    {
        /// <summary>
        /// The only field; left unset, Json.NET's default settings write it as null.
        /// </summary>
        public string username;
    }

    public class PackageChildrenQueryReq : BaseRequest
    {
    }
    #endregion

    #region 返回参数
    /// <summary>
    /// Declares nothing of its own, as do most responses here. When Json.NET deserializes a reply
    /// into such a class with default settings, members that match no field are ignored, so only
    /// success, errorCode and errorMsg are filled.
    /// </summary>
    public class AddAuthLogRspParas : BaseResponse
    {
    }

    public class AddPackageLogRspParas : BaseResponse
    {
    }

    public class AddTestLogRspParas : BaseResponse
    {
    }

    public class AllocateMacSNRspParas : BaseResponse
    {
    }

    public class AuthRspParas : BaseResponse
    {
    }

    public class AuthValidateRspParas : BaseResponse
    {
    }

    public class BindMACRspParas : BaseResponse
    {
    }

    public class BindSNRspParas : BaseResponse
    {
    }

    public class BindSNToNewPIDRspParas : BaseResponse
    {
    }

    public class CheckCraftRouteNodeRsp : BaseResponse
    {
    }

    public class CheckMacUniqueRspParas : BaseResponse
    {
        /// <summary>
        /// Kept as text, whatever the cloud sends, and null when the reply has no status member.
        /// GetMACRspParas, PackageRspParas and SoftwareVerUpgradeRspParas carry the same field.
        /// </summary>
        public string status;
    }

    public class CheckPreviousCraftRouteNodeRsp : BaseResponse
    {
    }

    public class CheckPreviousNodeRspPara : BaseResponse
    {
    }

    public class ClearCraftRouteNodeRsp : BaseResponse
    {
    }

    public class CloseModulePackRspParas : BaseResponse
    {
    }

    public class DownloadFileRspParas : BaseResponse
    {
    }

    public class GetAuthInfoByUUIDRspParas : BaseResponse
    {
    }

    public class GetAuthKeyBySnRsp : BaseResponse
    {
    }

    public class GetBomFileInfoRspParas : BaseResponse
    {
    }

    public class GetCraftFileUrlRspPara : BaseResponse
    {
    }

    public class GetCraftLineRspPara : BaseResponse
    {
    }

    public class GetCraftRouteRsp : BaseResponse
    {
    }

    public class GetHomeKitDataRsp : BaseResponse
    {
    }

    public class GetLabelTemplateRspParas : BaseResponse
    {
    }

    public class GetMACRspParas : BaseResponse
    {
        public string status;
    }

    public class GetMacByMuidRsp : BaseResponse
    {
    }

    public class GetMeansFileRsp : BaseResponse
    {
    }

    public class GetMeansTypeListRsp : BaseResponse
    {
    }

    public class GetModuleSignRspParas : BaseResponse
    {
    }

    public class GetProdInfoRspParas : BaseResponse
    {
        /// <summary>
        /// Null when the reply lacks result or sends null for it, so reading
        /// result.deviceAuthorizeLogVO.authStatus needs a null check at each of the two steps.
        /// </summary>
        public GetProdInfoResult result;
    }

    public class GetSecretKeyRspParas : BaseResponse
    {
    }

    public class GetTestSequenceFileUrlRsp : BaseResponse
    {
    }

    public class GetTokenInfoRspParas : BaseResponse
    {
    }

    public class GetWorkOrderByTokenIdRspParas : BaseResponse
    {
    }

    public class ModulePackageCheckRspParas : BaseResponse
    {
    }

    public class PackModuleRspParas : BaseResponse
    {
    }

    public class PackageRspParas : BaseResponse
    {
        public string status;
    }

    public class ProdBindRspParas : BaseResponse
    {
    }

    public class ProductionNodeFailRspPara : BaseResponse
    {
    }

    public class ProductionNodePassRspPara : BaseResponse
    {
    }

    public class ProductionReportRsp : BaseResponse
    {
    }

    public class ProductionTestLogUploadRsp : BaseResponse
    {
    }

    public class QueryMacSNRspParas : BaseResponse
    {
    }

    public class QueryPackageLogRspParas : BaseResponse
    {
    }

    public class QueryReviewOrderRspParas : BaseResponse
    {
    }

    public class QueryTestLogRspParas : BaseResponse
    {
    }

    public class ReportHomekitDataUsedRsp : BaseResponse
    {
    }

    public class ReportPrintLogRspParas : BaseResponse
    {
    }

    public class ReviewOrderSubmitRspParas : BaseResponse
    {
    }

    public class SecretAuthRspParas : BaseResponse
    {
    }

    public class SetCraftRouteNodePassedRsp : BaseResponse
    {
    }

    public class SoftwareVerUpgradeRspParas : BaseResponse
    {
        public string status;
    }

    public class SpotTestRspParas : BaseResponse
    {
    }

    public class UnbindSNRspParas : BaseResponse
    {
    }

    public class UnpackageRspParas : BaseResponse
    {
    }

    public class UserLoginRspParas : BaseResponse
    {
        /// <summary>
        /// Null when the reply carries no result, so sessionId should only be read after a check.
        /// </summary>
        public UserLoginResult result;
    }

    public class UserLogoutRspParas : BaseResponse
    {
    }

    public class GetLoginTokenRsp : BaseResponse
    {
        /// <summary>
        /// Null when the reply carries no result; token and publicKey are read through it.
        /// </summary>
        public GetLoginTokenResult result;
    }

    /// <summary>
    /// Like the other field-less responses, it exposes only the BaseResponse fields.
    /// </summary>
    public class PackageChildrenQueryRsp : BaseResponse
    {
    }
    #endregion

    #region 返回结果
    /// <summary>
    /// A nested object, not a BaseResponse, so it has no success flag of its own; success is read
    /// on the enclosing GetProdInfoRspParas.
    /// </summary>
    public class GetProdInfoResult
    {
        public DeviceAuthorizeLogVO deviceAuthorizeLogVO;
    }

    /// <summary>
    /// A reply without authStatus leaves it at 0, the int default, which cannot be told apart from
    /// an explicit 0.
    /// </summary>
    public class DeviceAuthorizeLogVO
    {
        /// <summary>
        /// 1 when the module is authorized.
        /// </summary>
        public int authStatus;
    }

    public class GetLoginTokenResult
    {
        public string token;

        /// <summary>
        /// Stored as the text the cloud sends; nothing here parses or checks it.
        /// </summary>
        public string publicKey;
    }

    public class UserLoginResult
    {
        /// <summary>
        /// Stays null until a reply with a sessionId is deserialized.
        /// </summary>
        public string sessionId;
    }
    #endregion
}
