/*
 * Shapes an error reply as a numeric code and message, with optional nested detail in
 * ErrorDataModel.
 */
using System;
using System.Collections.Generic;

namespace CalleRix.Models
{
    public class ErrorModel
    {
        public int Code { get; set; }
        public string Message { get; set; }
        public ErrorDataModel Data { get; set; }
    }

    public class ErrorDataModel
    {
        /// <summary>
        /// Newtonsoft matches member names without regard to case, so this snake_case property
        /// binds to an exception_type key exactly as named.
        /// </summary>
        public string exception_type { get; set; }
        public List<String> Arguments { get; set; }
        public string Debug { get; set; }
        public string Name { get; set; }
        public string Message { get; set; }
    }
}
