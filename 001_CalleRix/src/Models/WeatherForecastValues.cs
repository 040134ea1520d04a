/*
 * Shapes for parts of a daily forecast: an icon number and phrase for day and for night, and
 * minimum and maximum values.
 */
namespace CalleRix.Models
{
    public class Day
    {
        public int Icon { get; set; }
        public string IconPhrase { get; set; }
    }

    public class Night
    {
        public int Icon { get; set; }
        public string IconPhrase { get; set; }
    }

    public class Minimum
    {
        public double Value { get; set; }
    }

    public class Maximum
    {
        public double Value { get; set; }
    }
}
