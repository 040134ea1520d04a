/*
 * Pairs an event item with attachments and members; ToDBEvents copies them into EventsFiles and
 * EventsMembers.
 */
using CalleRix.Models;
using System.Collections.Generic;

namespace CalleRix.Model.ResponseModel
{
    public class EventResponse
    {
        public EventsModel Item { get; set; }
        public List<AttachmentFiles> Files { get; set; }
        public List<EventMemberModel> Member { get; set; }
    }
}
