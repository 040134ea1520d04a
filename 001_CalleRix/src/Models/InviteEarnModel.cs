/*
 * Holds one invite chain record: its counters, status text and permission flags, plus state that
 * exists only on the device. The member list is sent in JSON as Members, and its serialized copy
 * sits in strMember, the field a local store can keep. Members reads back from strMember whenever
 * that string is non-blank, and otherwise returns the last list assigned.
 */
using System;
using System.Collections.Generic;
using CalleRix.Utilities.Extensions;
using Newtonsoft.Json;
using SQLite;

namespace CalleRix.Models
{
  
    public class InviteEarnModel
    {
        public int? ChainId { get; set; }
        public string ChainName { get; set; }
        public string ChainCode { get; set; }
        public string RewardStatus { get; set; }
        public string ChainStatus { get; set; }
        public bool IsComplete { get; set; }
        public DateTime CreatedDate { get; set; }
        public int TotalMember { get; set; }
        public int RemainMember { get; set; }
        public bool CanCreateChain { get; set; }
        public bool CanMakePrimaryRequest { get; set; }
        public bool CanMakeSecondaryRequest { get; set; }

        /// <summary>
        /// IsExpanded, IsEnableExpandClick and InvitationUrl carry JsonIgnore, so they are never
        /// read from or written to the JSON payload and must be set locally.
        /// </summary>
        [JsonIgnore]
        public bool IsExpanded { get; set; }

        [JsonIgnore]
        public bool IsEnableExpandClick { get; set; }

        [JsonIgnore]
        public string InvitationUrl { get; set; }

        #region Parse Member from json
        [JsonIgnore]
        private List<Member> _member;

        [JsonIgnore]
        public string strMember { get; set; }

        [JsonProperty]
        [Ignore]
        public List<Member> Members
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(strMember))
                    return strMember.Deserialize<List<Member>>();
                else
                    return _member;
            }
            set
            {
                strMember = JsonConvert.SerializeObject(value);
                _member = value;
            }
        }
        #endregion
    }
}
