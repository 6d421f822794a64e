namespace ElleLin
{
    #region 分配3元组SN
    /// <summary>
    /// AllocateMacSNReqPara参数
    /// </summary>
    public class AllocateMacSNReqParas_3 : BaseRequest
    {
        /// <summary>
        /// OrderCode
        /// </summary>
        public string orderCode;

        /// <summary>
        /// Number
        /// </summary>
        public int number = 1;

        /// <summary>
        /// BindMacNum
        /// </summary>
        public int bindMacNum = 0;

        /// <summary>
        /// BizType
        /// </summary>
        public string bizType = "";

        /// <summary>
        /// Mac
        /// <param>非重复出货可不传此参数</param>
        /// </summary>
        public string mac = "";

        /// <summary>
        /// PatchSn
        /// <param>非重复出货可不传此参数</param>
        /// </summary>
        public string patchSn = "";
    }
    #endregion

    #region 分配4元组SN
    /// <summary>
    /// AllocateMacSNReqPara参数
    /// </summary>
    public class AllocateMacSNReqParas_4 : BaseRequest
    {
        /// <summary>
        /// OrderCode
        /// </summary>
        public string orderCode;

        /// <summary>
        /// Number
        /// </summary>
        public int number = 1;

        /// <summary>
        /// BindMacNum
        /// </summary>
        public int bindMacNum = 0;

        /// <summary>
        /// BindImeiNum
        /// </summary>
        public int bindImeiNum = 0;

        /// <summary>
        /// BizType
        /// </summary>
        public string bizType = "";

        /// <summary>
        /// Mac
        /// <param>非重复出货可不传此参数</param>
        /// </summary>
        public string mac = "";

        /// <summary>
        /// PatchSn
        /// <param>非重复出货可不传此参数</param>
        /// </summary>
        public string patchSn = "";
    }
    #endregion

    #region 分配Patch
    /// <summary>
    /// ApplyCalrebexSNReqPara参数
    /// </summary>
    public class ApplyCalrebexSNReqPara : BaseRequest
    {
        /// <summary>
        /// PatchSn
        /// </summary>
        public string patchSn;
    }

    /// <summary>
    /// PatchSn返回结果
    /// </summary>
    public class PatchSnResult
    {
        /// <summary>
        /// Sn
        /// <param>分配成功的Sn</param>
        /// </summary>
        public string sn;
    }

    /// <summary>
    /// ApplyCalrebexSNRspPara返回参数
    /// </summary>
    public class ApplyCalrebexSNRspPara : BaseResponse
    {
        /// <summary>
        /// PatchSnResult
        /// </summary>
        public PatchSnResult result;
    }
    #endregion

}
