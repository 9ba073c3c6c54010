/*
 * Defines a shared response shape carrying an error flag, an error message and a compatibility
 * version string. Two subclasses extend it with a list of phone calls or a list of call data
 * records.
 */
using System.Collections.Generic;

namespace Ralnevio.Triceps.Core.TricepsAsterisk.Models
{
    public class ResponseData
    {
        public ResponseData()
        {
        }

        /// <summary>
        /// Only a non-empty message marks the response as an error. A null or empty message leaves
        /// IsError false, so the result looks like a success.
        /// </summary>
        public ResponseData(string errorMessage)
        {
            if (!string.IsNullOrEmpty(errorMessage))
            {
                IsError = true;
                ErrorMessage = errorMessage;
            }
        }

        public bool IsError { get; set; }
        public string ErrorMessage { get; set; }
        public string CompatibleVersion { get; set; }
    }

    public class CallDataResponse : ResponseData
    {
        public List<TaPhoneCall> TaPhoneCalls { get; set; }
    }

    public class TaCallDataListResponse : ResponseData
    {
        public List<TaCallData> TaCallDataList { get; set; }
    }
}
