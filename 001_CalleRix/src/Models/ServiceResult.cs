/*
 * Wraps a service call's outcome: a status, an optional error message and code, a typed Result,
 * and a list of deleted ids.
 */
using System.Collections.Generic;
using CalleRix.Helpers;

namespace CalleRix.Models
{
    public class ServiceResult<T>
    {
        /// <summary>
        /// Every new result starts as Success, with ErrorCode 0, Result at its default and
        /// DeletedIds null, until a caller changes them.
        /// </summary>
        public ServiceResult()
        {
            Status = StatusType.Success;
        }

        public StatusType Status { get; set; }

        public string ErrorMessage { get; set; }

        public T Result { get; set; }

        public int ErrorCode { get; set; }

        public List<string> DeletedIds { get; set; }
    }
}
