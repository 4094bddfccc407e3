/*
 * Turns one raw status value from the server into display text and a unit. The constructor chooses
 * a path by the unit keyword: "percent" goes to SetPercent, "bytes" to binary scaling in SetBytes,
 * "bytespersecond" and "bitspersecond" to decimal scaling in SetDecimalRate, and any other unit is
 * shown as-is with an empty unit. Numbers are parsed with the server culture and written with
 * scCulture. Name, Value and Unit raise PropertyChanged only through their setters; the
 * constructor writes the fields directly, so construction raises no notification.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace VideoOS.RemoteClient.Plugin.Map.Windows
{
    /// <summary>
    /// A single status value with a human readable unit, formatted from the server's raw value.
    /// </summary>
    internal class StatusDetailItem : INotifyPropertyChanged
    {
        private string _name;
        private string _value;
        private string _unit;

        /// <summary>
        /// Precomputed thresholds: powers of 10 for decimal rates and powers of 1024 for byte
        /// sizes. The larger powers are held as long.
        /// </summary>
        private readonly int _10To3 = (int)Math.Pow(10, 3);
        private readonly int _10To6 = (int)Math.Pow(10, 6);
        private readonly long _10To9 = (long)Math.Pow(10, 9);
        private readonly long _10To12 = (long)Math.Pow(10, 12);
        private readonly long _10To15 = (long)Math.Pow(10, 15);
        private readonly int _1024To2 = (int)Math.Pow(1024, 2);
        private readonly int _1024To3 = (int)Math.Pow(1024, 3);
        private readonly long _1024To4 = (long)Math.Pow(1024, 4);
        private readonly long _1024To5 = (long)Math.Pow(1024, 5);
        private readonly long _1024To6 = (long)Math.Pow(1024, 6);

        public event PropertyChangedEventHandler PropertyChanged;

        public string Name
        {
            get { return _name; }
            set
            {
                _name = value;
                NotifyPropertyChanged("Name");
            }
        }
        public string Value
        {
            get { return _value; }
            set
            {
                _value = value;
                NotifyPropertyChanged("Value");
            }
        }
        public string Unit
        {
            get { return _unit; }
            set
            {
                _unit = value;
                NotifyPropertyChanged("Unit");
            }
        }

        public StatusDetailItem(string name, string value, string valueTypeName, string unit, CultureInfo serverCulture, CultureInfo scCulture)
        {
            _name = name;

            // The keywords are matched exactly, case-sensitive.
            if (unit.Equals("percent"))
            {
                SetPercent(value, valueTypeName, serverCulture, scCulture);
                return;
            }

            if (unit.Equals("bytes") || unit.Equals("bytespersecond") || unit.Equals("bitspersecond"))
            {
                try
                {
                    // Parses with integer number styles, so a value such as "12.5" throws
                    // FormatException, and a null value throws ArgumentNullException.
                    long number = long.Parse(value, serverCulture);
                    if (unit.Equals("bytes"))
                        SetBytes(number, value, scCulture);
                    else if (unit.Equals("bytespersecond"))
                        SetDecimalRate(number, value, scCulture, new[] { "B/s", "kB/s", "MB/s", "GB/s", "TB/s" });
                    else
                        SetDecimalRate(number, value, scCulture, new[] { "bit/s", "kbit/s", "Mbit/s", "Gbit/s", "Tbit/s" });
                }
                catch (ArgumentNullException)
                {
                    // Every parse failure keeps the raw text with an empty unit.
                    SetUnformatted(value);
                }
                catch (OverflowException)
                {
                    SetUnformatted(value);
                }
                catch (FormatException)
                {
                    SetUnformatted(value);
                }
            }
            else
            {
                SetUnformatted(value);
            }
        }

        public void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        private void SetUnformatted(string value)
        {
            _unit = "";
            _value = value;
        }

        private void SetPercent(string value, string valueTypeName, CultureInfo serverCulture, CultureInfo scCulture)
        {
            _unit = "%";
            _value = value;

            // For integer types, a whole-number parse is tried first. A fractional value is
            // rounded away from zero, so "12.5" shows as "13". Other types keep two decimals, so
            // "33.333" shows as "33.33". If parsing fails, the raw text remains but still with
            // "%".
            if (valueTypeName.Equals("detail_int64") || valueTypeName.Equals("detail_integer"))
            {
                long wholeNumber;
                double fractionalNumber;
                if (long.TryParse(value, NumberStyles.Any, serverCulture, out wholeNumber))
                {
                    _value = wholeNumber.ToString(scCulture);
                }
                else if (double.TryParse(value, NumberStyles.Any, serverCulture, out fractionalNumber))
                {
                    _value = Math.Round(fractionalNumber, 0, MidpointRounding.AwayFromZero).ToString("F0", scCulture);
                }
            }
            else
            {
                double number;
                if (double.TryParse(value, NumberStyles.Any, serverCulture, out number))
                {
                    _value = Math.Round(number, 2, MidpointRounding.AwayFromZero).ToString("F2", scCulture);
                }
            }
        }

        private void SetBytes(long number, string value, CultureInfo culture)
        {
            // The thresholds are binary and the scaled values use truncating integer division. For
            // example, 1,572,864 bytes (1.5 × 1024²) shows as "1" MB. Values below 1024, including
            // negative ones, keep the raw text with "B".
            if (number < 1024)
            {
                _unit = "B";
                _value = value;
            }
            else if (number < _1024To2)
            {
                _unit = "KB";
                _value = (number / 1024).ToString(culture);
            }
            else if (number < _1024To3)
            {
                _unit = "MB";
                _value = (number / _1024To2).ToString(culture);
            }
            else if (number < _1024To4)
            {
                _unit = "GB";
                // Below 10 GB, show decimals so small differences remain visible.
                if (number < 10L * _1024To3)
                    _value = Math.Round((double)number / _1024To3, 3).ToString(culture);
                else
                    _value = (number / _1024To3).ToString(culture);
            }
            else if (number < _1024To5)
            {
                _unit = "TB";
                _value = (number / _1024To4).ToString(culture);
            }
            else if (number < _1024To6)
            {
                _unit = "PB";
                _value = (number / _1024To5).ToString(culture);
            }
            else
            {
                // At or above 1024⁶, the raw number is shown in "B".
                _unit = "B";
                _value = value;
            }
        }

        private void SetDecimalRate(long number, string value, CultureInfo culture, string[] units)
        {
            // The loop covers the bands from 10³ up to 10¹⁵, with units[i+1] for the band that
            // starts at limits[i]. Example: 2,500,000 falls in the band from 10⁶ up to 10⁹, so it
            // gives units[2] and the truncated value 2, shown as "2 MB/s".
            long[] limits = { _10To3, _10To6, _10To9, _10To12, _10To15 };

            for (int i = 0; i < limits.Length - 1; i++)
            {
                if (number >= limits[i] && number < limits[i + 1])
                {
                    _unit = units[i + 1];
                    _value = (number / limits[i]).ToString(culture);
                    return;
                }
            }

            // Values below 1000 (including negative ones) and values at or above 10¹⁵ keep the raw
            // text with the base unit.
            _unit = units[0];
            _value = value;
        }
    }
}
