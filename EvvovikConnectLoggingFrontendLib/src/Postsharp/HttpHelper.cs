namespace Evvovik.Connect.Logging.Frontend.Library.Postsharp
{
    /// <summary>
    /// helper class for http
    /// </summary>
    class HttpHelper
    {
        /// <summary>
        /// gets the request id of the current request
        /// THIS IS A DUMMY VERSION AND 
        /// SHOULD BE REPLACED WITH A PROJECT SPECIFIC IMPLEMENTATION
        /// </summary>
        /// <returns></returns>
        public static string GetHttpRequestId()
        {
            // Returning null makes every aspect skip the context push and log without a request
            // id.
            return null;
        }
    }
}
