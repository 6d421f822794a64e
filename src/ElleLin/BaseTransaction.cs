using Newtonsoft.Json;

namespace ElleLin
{
    /// <summary>
    /// Every request's parameters derive from this; GetValue sends them as JSON.
    /// </summary>
    public class BaseRequest
    {
    }

    /// <summary>
    /// The fields every response of the cloud carries.
    /// </summary>
    public class BaseResponse
    {
        public bool success;

        public string errorCode;

        public string errorMsg;

        /// <summary>
        /// The object as JSON, indented when true.
        /// </summary>
        public string ToJsonString(bool indented)
        {
            return JsonConvert.SerializeObject(this, indented ? Formatting.Indented : Formatting.None);
        }
    }
}
