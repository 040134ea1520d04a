/*
 * Carries one language's id and name plus a TotalRows value.
 */
namespace CalleRix.Models
{
    public class LanguageModel
    {        
        public int LanguageId { get; set; }
        public string Name { get; set; }
        public int TotalRows { get; set; }
    }
}
