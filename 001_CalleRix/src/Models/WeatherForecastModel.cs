/*
 * Models a weather forecast as a tree: WeatherForecastModel holds DailyForecast items, and each
 * DailyForecast holds a DailyForecastTemperature. Each nested object or list is also kept as JSON
 * text in a matching str property. A setter serializes the value into that string and caches the
 * object in a private field. A getter deserializes a fresh copy whenever the string is non-blank
 * and falls back to the field only otherwise. SQLite ignores the object properties, while JSON
 * ignores the strings.
 */
using CalleRix.Helpers;
using CalleRix.Utilities.Extensions;
using Newtonsoft.Json;
using SQLite;
using System;
using System.Collections.Generic;

namespace CalleRix.Models
{
    public class WeatherForecastModel
    {
	    /// <summary>
	    /// Backing JSON text for DailyForecasts, written by its setter; assigning it directly
	    /// changes what the getter returns.
	    /// </summary>
	    [JsonIgnore]
        public string strdailyforecastFile { get; set; }

	    [JsonProperty]
	    [Ignore]
        public List<DailyForecast> DailyForecasts
        {
		    // Because the string is checked first, changes made to a list after reading it are
		    // lost. The next read deserializes the stored text again, so updates must assign a
		    // whole list.
		    get {
                if (!string.IsNullOrWhiteSpace(strdailyforecastFile))
                {
				    return strdailyforecastFile.Deserialize<List<DailyForecast>>();
			    }
			    else				
				    return _dailyforecastfiles;			
		    }
		    set {
			    // Serializing a null list writes the text null, which is non-blank, so the getter
			    // then hands that text to Deserialize instead of returning the field.
			    strdailyforecastFile = JsonConvert.SerializeObject(value);
			    _dailyforecastfiles = value;
                }
        }
	    [JsonIgnore]
        private List<DailyForecast> _dailyforecastfiles;


    }
}

namespace CalleRix.Models {
    /// <summary>
    /// One day of the forecast; Temperature, Day and Night each use the same string-backed get and
    /// set pattern as DailyForecasts.
    /// </summary>
    public class DailyForecast {

        public DateTime Date { get; set; }

        public int EpochDate { get; set; }

        [JsonIgnore]
        public string strtempratureFile { get; set; }

        [JsonProperty]
        [Ignore]
        public DailyForecastTemperature Temperature
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(strtempratureFile))
                {
                    return strtempratureFile.Deserialize<DailyForecastTemperature>();
                }
                else
                    return _tempraturefiles;
            }
            set
            {
                strtempratureFile = JsonConvert.SerializeObject(value);
                _tempraturefiles = value;
            }	        
        }
        [JsonIgnore]
        private DailyForecastTemperature _tempraturefiles;
        [JsonIgnore]
        public string strdayFile { get; set; }

        [JsonProperty]
        [Ignore]
        public Day Day
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(strdayFile))
                {
                    return strdayFile.Deserialize<Day>();
                }
                else
                    return _dayfiles;
            }
            set
            {
                strdayFile = JsonConvert.SerializeObject(value);
                _dayfiles = value;
            }
        }
        [JsonIgnore]
        private Day _dayfiles;

        [JsonIgnore]
        public string strnightFile { get; set; }

        [JsonProperty]
        [Ignore]
        public Night Night
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(strnightFile))
                {
                    return strnightFile.Deserialize<Night>();
                }
                else
                    return _nightfiles;
            }
            set
            {
                strnightFile = JsonConvert.SerializeObject(value);
                _nightfiles = value;
            }
        }
        [JsonIgnore]
        private Night _nightfiles;
    }

    /// <summary>
    /// Holds Minimum and Maximum, each kept as JSON text in its own string property and rebuilt on
    /// every read while that text is non-blank.
    /// </summary>
    public class DailyForecastTemperature
    {
        [JsonIgnore]
        public string strminimumFile { get; set; }

        [JsonProperty]
        [Ignore]
        public Minimum Minimum
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(strminimumFile))
                {
                    return strminimumFile.Deserialize<Minimum>();
                }
                else
                    return _minimumfiles;
            }
            set
            {
                strminimumFile = JsonConvert.SerializeObject(value);
                _minimumfiles = value;
            }
        }
        [JsonIgnore]
        private Minimum _minimumfiles;


        [JsonIgnore]
        public string strmaximumFile { get; set; }

        [JsonProperty]
        [Ignore]
        public Maximum Maximum
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(strmaximumFile))
                {
                    return strmaximumFile.Deserialize<Maximum>();
                }
                else
                    return _maximumfiles;
            }
            set
            {
                strmaximumFile = JsonConvert.SerializeObject(value);
                _maximumfiles = value;
            }
        }
        [JsonIgnore]
        private Maximum _maximumfiles;
    }
}
