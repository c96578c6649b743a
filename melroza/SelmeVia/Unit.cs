/*
 * Names unit symbols as string constants, groups them into lists by a numeric counter code, and
 * converts values between units of the same kind. Conversion goes through a base unit.
 * getLinTransform gives each known symbol a scale and shift such that base = scale * value +
 * shift. Transform applies the source unit's map forward and the target unit's map in reverse.
 * GetUnitList and GetSIUnit take the same counter codes, but only GetSIUnit throws on a code it
 * doesn't know. The class holds no state, so its methods can be called in any order.
 */
using System;
using System.Collections.Generic;

namespace SelmeVia
{
    /// <summary>
    /// Constants and services for unit handling
    /// </summary>
    public static class Unit
    {
        #region Constants

        // time        
        public const string Second = "s";
        public const string Minute = "min";
        public const string Hour = "h";
        public const string Day = "day";
        /// <summary>
        /// Month and Year have no case in getLinTransform, so Transform returns false whenever
        /// either one is the source or the target.
        /// </summary>
        public const string Month = "month";
        public const string Year = "year";

        // volume units
        public const string Gallon = "gal";
        public const string CubicFoot = "ft3";
        public const string MiliLitre = "ml";
        public const string Litre = "l";
        public const string CubicMeter = "m3";
        /// <summary>
        /// The Ex symbols spell the cubic metre with a superscript three. getLinTransform gives
        /// each one the same scale as its ASCII twin, so both spellings convert alike.
        /// </summary>
        public const string CubicMeterEx = "m³";
        public const string CubicInch = "in3";
        public const string CubicYard = "yd3";

        // mass units
        public const string Kilogramm = "kg";
        public const string Tonne = "t";

        // temperature units
        public const string Celsius = "C";
        public const string Farenheit = "F";
        public const string Kelvin = "K";

        // electrical units
        public const string Volt = "V";
        public const string Amper = "A";

        // thermal energy units
        public const string Joule = "J";
        public const string KiloJoule = "kJ";
        public const string MegaJoule = "MJ";
        public const string GigaJoule = "GJ";
        public const string WattHour = "Wh";
        public const string KiloWattHour = "kWh";
        public const string MegaWattHour = "MWh";
        /// <summary>
        /// The calorie symbols have factors in getLinTransform but appear in no list from
        /// GetUnitList.
        /// </summary>
        public const string Calorie = "cal";
        public const string KiloCalorie = "kcal";
        public const string MegaCalorie = "Mcal";
        public const string GigaCalorie = "Gcal";

        // volume flow rate units
        public const string MiliLitrePerSecond = "ml/s";
        public const string MiliLitrePerMinute = "ml/min";
        public const string MiliLitrePerHour = "ml/h";
        public const string LitrePerSecond = "l/s";
        public const string LitrePerMinute = "l/min";
        public const string LitrePerHour = "l/h";
        public const string CubicMeterPerSecond = "m3/s";
        public const string CubicMeterPerSecondEx = "m³/s";
        public const string CubicMeterPerMinute = "m3/min";
        public const string CubicMeterPerMinuteEx = "m³/min";
        public const string CubicMeterPerHour = "m3/h";
        public const string CubicMeterPerHourEx = "m³/h";
        public const string GallonPerHour = "gal/h";
        public const string GallonPerMinute = "gal/min";

        // mass flow rate units
        public const string KilogrammPerHour = "kg/h";
        public const string KilogrammPerSecond = "kg/s";

        // thermal power units
        public const string JoulePerHour = "J/h";
        public const string KiloJoulePerHour = "kJ/h";
        public const string MegaJoulePerHour = "MJ/h";
        public const string GigaJoulePerHour = "GJ/h";
        public const string Watt = "W";
        public const string KiloWatt = "kW";
        public const string MegaWatt = "MW";

        // pressure units
        public const string Bar = "bar";
        public const string Pascal = "Pa";
        
        // other units
        public const string SquareFoot = "ft2";

        #endregion

        #region Public Methods

        /// <summary>
        /// Builds a new array on each call, so a caller can change the result without affecting
        /// later calls. Codes 7 and 8, 9 and 10, 11 and 21, and 13 and 14 give identical lists. Any
        /// other code, including 18, 0 or a negative value, falls to the default list. That list
        /// holds every constant except the four calorie symbols.
        /// </summary>
        public static string[] GetUnitList(short counter)
        {
            List<string> units = new List<string>();

            switch (counter)
            {
                // Energy lists offer only joule and watt-hour multiples. All of them share the J
                // base in getLinTransform, so any pair from the list converts.
                case 7: // thermal energy (J)
                    units.Add(Joule);
                    units.Add(KiloJoule);
                    units.Add(MegaJoule);
                    units.Add(GigaJoule);
                    units.Add(WattHour);
                    units.Add(KiloWattHour);
                    units.Add(MegaWattHour);
                    break;

                case 8: // thermal energy (cal)
                    units.Add(Joule);
                    units.Add(KiloJoule);
                    units.Add(MegaJoule);
                    units.Add(GigaJoule);
                    units.Add(WattHour);
                    units.Add(KiloWattHour);
                    units.Add(MegaWattHour);
                    break;

                // Every symbol listed for codes 9 and 10 maps to the Watt base in getLinTransform,
                // so any pair converts. For example, 3600 J/h becomes 3600 * (1/3600) = 1 W.
                case 9: // thermal power (J/h)
                    units.Add(Watt);
                    units.Add(KiloWatt);
                    units.Add(MegaWatt);
                    units.Add(JoulePerHour);
                    units.Add(KiloJoulePerHour);
                    units.Add(MegaJoulePerHour);
                    units.Add(GigaJoulePerHour);
                    break;

                case 10: // thermal power (cal/h)
                    units.Add(Watt);
                    units.Add(KiloWatt);
                    units.Add(MegaWatt);
                    units.Add(JoulePerHour);
                    units.Add(KiloJoulePerHour);
                    units.Add(MegaJoulePerHour);
                    units.Add(GigaJoulePerHour);
                    break;

                // All eight volume symbols share the CubicMeter base. For example, 1 gal to l
                // gives 0.003785411784 / 1e-3 = 3.785411784.
                case 11: // volume (metric)
                    units.Add(CubicMeter);
                    units.Add(CubicMeterEx);
                    units.Add(Litre);
                    units.Add(MiliLitre);
                    units.Add(Gallon);
                    units.Add(CubicFoot);
                    units.Add(CubicInch);
                    units.Add(CubicYard);
                    break;

                case 21: // volume (imperial)
                    units.Add(CubicMeter);
                    units.Add(CubicMeterEx);
                    units.Add(Litre);
                    units.Add(MiliLitre);
                    units.Add(Gallon);
                    units.Add(CubicFoot);
                    units.Add(CubicInch);
                    units.Add(CubicYard);
                    break;

                // All fourteen flow symbols, gallon rates included, share the CubicMeterPerSecond
                // base.
                case 12: // flow rate
                    units.Add(CubicMeterPerSecond);
                    units.Add(CubicMeterPerSecondEx);
                    units.Add(CubicMeterPerMinute);
                    units.Add(CubicMeterPerMinuteEx);
                    units.Add(CubicMeterPerHour);
                    units.Add(CubicMeterPerHourEx);
                    units.Add(LitrePerSecond);
                    units.Add(LitrePerMinute);
                    units.Add(LitrePerHour);
                    units.Add(MiliLitrePerSecond);
                    units.Add(MiliLitrePerMinute);
                    units.Add(MiliLitrePerHour);
                    units.Add(GallonPerMinute);
                    units.Add(GallonPerHour);
                    break;

                // The three temperature symbols share the Kelvin base, so any pair converts even
                // though Celsius and Farenheit need a shift.
                case 13: // temperature  (C)
                    units.Add(Celsius);
                    units.Add(Farenheit);
                    units.Add(Kelvin);
                    break;

                case 14: // temperature (F)
                    units.Add(Celsius);
                    units.Add(Farenheit);
                    units.Add(Kelvin);
                    break;

                case 15: // mass
                    units.Add(Kilogramm);
                    units.Add(Tonne);
                    break;

                case 16: // mass flow rate
                    units.Add(KilogrammPerHour);
                    units.Add(KilogrammPerSecond);
                    break;

                case 17: // pressure
                    units.Add(Bar);
                    units.Add(Pascal);
                    break;

                case 19: // voltage
                    units.Add(Volt);
                    break;

                case 20: // current
                    units.Add(Amper);
                    break;

                // This list is also what a caller gets for a code it mistyped, since there is no
                // empty or error result.
                default:
                    units.Add(Second);
                    units.Add(Minute);
                    units.Add(Hour);
                    units.Add(Day);
                    units.Add(Month);
                    units.Add(Year);
                    units.Add(Gallon);
                    units.Add(CubicFoot);
                    units.Add(MiliLitre);
                    units.Add(Litre);
                    units.Add(CubicMeter);
                    units.Add(CubicMeterEx);
                    units.Add(CubicInch);
                    units.Add(CubicYard);
                    units.Add(Kilogramm);
                    units.Add(Tonne);
                    units.Add(Celsius);
                    units.Add(Farenheit);
                    units.Add(Kelvin);
                    units.Add(Volt);
                    units.Add(Amper);

                    units.Add(Joule);
                    units.Add(KiloJoule);
                    units.Add(MegaJoule);
                    units.Add(GigaJoule);
                    units.Add(MegaWattHour);
                    units.Add(KiloWattHour);
                    units.Add(WattHour);

                    units.Add(MiliLitrePerSecond);
                    units.Add(MiliLitrePerMinute);
                    units.Add(MiliLitrePerHour);
                    units.Add(LitrePerSecond);
                    units.Add(LitrePerMinute);
                    units.Add(LitrePerHour);
                    units.Add(CubicMeterPerSecond);
                    units.Add(CubicMeterPerSecondEx);
                    units.Add(CubicMeterPerMinute);
                    units.Add(CubicMeterPerMinuteEx);
                    units.Add(CubicMeterPerHour);
                    units.Add(CubicMeterPerHourEx);
                    units.Add(GallonPerHour);
                    units.Add(GallonPerMinute);

                    units.Add(KilogrammPerHour);
                    units.Add(KilogrammPerSecond);

                    units.Add(JoulePerHour);
                    units.Add(KiloJoulePerHour);
                    units.Add(MegaJoulePerHour);
                    units.Add(GigaJoulePerHour);
                    units.Add(Watt);
                    units.Add(KiloWatt);
                    units.Add(MegaWatt);
                    units.Add(Bar);
                    units.Add(Pascal);
                    units.Add(SquareFoot);
                    break;
            }

            return units.ToArray();
        }

        /// <summary>
        /// Returns the base symbol for a counter code. Unlike GetUnitList, it throws a plain
        /// Exception for any code not listed, such as 18 or 0. Each returned symbol is known to
        /// getLinTransform, so it can be used as a Transform target.
        /// </summary>
        public static string GetSIUnit(short counter)
        {
            switch (counter)
            {                
                case 7: // thermal energy (J)
                case 8: // thermal energy (cal)
                    return Joule;                    

                case 9: // thermal power (W)
                    return Watt;

                // Code 10 yields JoulePerHour while code 9 yields Watt. These still convert to
                // each other, because getLinTransform gives JoulePerHour the Watt base.
                case 10: // thermal power (cal/h)
                    return JoulePerHour;
                    
                case 11: // volume (metric)
                case 21: // volume (imperial)
                    return CubicMeter;

                case 12: // flow rate
                    return CubicMeterPerSecond;
                    
                case 13: // temperature  (C)
                    return Celsius;
                    
                // Code 14 yields Kelvin while code 13 yields Celsius, though both convert to each
                // other through Transform.
                case 14: // temperature (F)                    
                    return Kelvin;
                    
                case 15: // mass
                    return Kilogramm;
                    
                case 16: // mass flow rate
                    return KilogrammPerSecond;
                    
                case 17: // pressure                    
                    return Pascal;
                    
                case 19: // voltage
                    return Volt;
                    
                case 20: // current
                    return Amper;

                default:
                    throw new Exception("Unsupported counter");
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Describes a unit as a linear map onto its base: base value = scale * value + shift, with
        /// si_unit naming the base. The switch matches the exact symbol, ordinal and
        /// case-sensitive, so "M3" or " m3" falls to default. Every path assigns all three out
        /// values, as C# requires before returning.
        /// </summary>
        private static bool getLinTransform(string unit, out double scale, out double shift, out string si_unit)
        {
            switch (unit)
            {
                // time
                case Second:            scale = 1.0;           shift = 0.0;       si_unit = Second; return true;
                case Minute:            scale = 60.0;          shift = 0.0;       si_unit = Second; return true;
                case Hour:              scale = 3600.0;        shift = 0.0;       si_unit = Second; return true;
                // 86400 = 24 * 3600 seconds.
                case Day:               scale = 86400.0;       shift = 0.0;       si_unit = Second; return true;

                // volume (metric)
                case Gallon:            scale = 0.003785411784; shift = 0.0;      si_unit = CubicMeter; return true;
                // The volume factors are exact cubic-metre values: a cubic foot is 0.3048³ =
                // 0.028316846592, a cubic inch 0.0254³, and a cubic yard 27 cubic feet =
                // 0.764554857984.
                case CubicFoot:         scale = 0.028316846592; shift = 0.0;      si_unit = CubicMeter; return true;
                case MiliLitre:         scale = 1e-6;           shift = 0.0;      si_unit = CubicMeter; return true;
                case Litre:             scale = 1e-3;           shift = 0.0;      si_unit = CubicMeter; return true;
                case CubicMeter:        scale = 1.0;            shift = 0.0;      si_unit = CubicMeter; return true;
                case CubicMeterEx:      scale = 1.0;            shift = 0.0;      si_unit = CubicMeter; return true;
                case CubicInch:         scale = 16.387064e-6;   shift = 0.0;      si_unit = CubicMeter; return true;
                case CubicYard:         scale = 0.764554857984; shift = 0.0;      si_unit = CubicMeter; return true;

                // mass
                case Kilogramm:         scale = 1.0;            shift = 0.0;      si_unit = Kilogramm; return true;
                case Tonne:             scale = 1000.0;         shift = 0.0;      si_unit = Kilogramm; return true;

                // temperature
                case Celsius:           scale = 1.0;            shift = 273.15;   si_unit = Kelvin; return true;
                // The shift is 273.15 - 32 * 5/9, so 32 F maps to 273.15 K. For 212 F: 212 * 5/9 +
                // 255.3722 = 373.15 K.
                case Farenheit:         scale = 5.0 / 9.0;      shift = 255.3722222222222; si_unit = Kelvin; return true;
                case Kelvin:            scale = 1.0;            shift = 0.0;      si_unit = Kelvin; return true;

                // voltage
                case Volt:              scale = 1.0;            shift = 0.0;      si_unit = "V"; return true;

                // current
                case Amper:             scale = 1.0;            shift = 0.0;      si_unit = "A"; return true;

                // thermal energy
                case Joule:             scale = 1.0;            shift = 0.0;      si_unit = "J"; return true;
                case KiloJoule:         scale = 1e3;            shift = 0.0;      si_unit = "J"; return true;
                case MegaJoule:         scale = 1e6;            shift = 0.0;      si_unit = "J"; return true;
                case GigaJoule:         scale = 1e9;            shift = 0.0;      si_unit = "J"; return true;
                // Watt-hours are 3600 joules each, so 2 kWh becomes 2 * 3.6e6 = 7.2e6 J.
                case WattHour:          scale = 3600.0;         shift = 0.0;      si_unit = "J"; return true;
                case KiloWattHour:      scale = 3.6e6;          shift = 0.0;      si_unit = "J"; return true;
                case MegaWattHour:      scale = 3.6e9;          shift = 0.0;      si_unit = "J"; return true;
                // The calorie multiples scale this one factor by 1e3, 1e6 and 1e9 and share the J
                // base.
                case Calorie:           scale = 4.1858;         shift = 0.0;      si_unit = "J"; return true;
                case KiloCalorie:       scale = 4185.8;         shift = 0.0;      si_unit = "J"; return true;
                case MegaCalorie:       scale = 4.1858e6;       shift = 0.0;      si_unit = "J"; return true;
                case GigaCalorie:       scale = 4.1858e9;       shift = 0.0;      si_unit = "J"; return true;

                // flow rate
                case MiliLitrePerSecond: scale = 1.0 / 1e+6;    shift = 0.0; si_unit = CubicMeterPerSecond; return true;
                // Each per-minute or per-hour factor divides the per-second one by 60 or 3600. For
                // example, 1 ml/min is 1e-6 / 60 = 1/6e7 m³/s.
                case MiliLitrePerMinute: scale = 1.0 / 6e+7;    shift = 0.0; si_unit = CubicMeterPerSecond; return true;
                case MiliLitrePerHour:   scale = 1.0 / 3.6e+9;  shift = 0.0; si_unit = CubicMeterPerSecond; return true;

                case LitrePerSecond:   scale = 1.0 / 1e+3;     shift = 0.0; si_unit = CubicMeterPerSecond; return true;
                case LitrePerMinute:   scale = 1.0 / 6e+4;     shift = 0.0; si_unit = CubicMeterPerSecond; return true;
                case LitrePerHour:     scale = 1.0 / 3.6e+6;   shift = 0.0; si_unit = CubicMeterPerSecond; return true;

                case CubicMeterPerSecond:   scale = 1.0;       shift = 0.0; si_unit = CubicMeterPerSecond; return true;
                case CubicMeterPerSecondEx: scale = 1.0;       shift = 0.0; si_unit = CubicMeterPerSecond; return true;
                case CubicMeterPerMinute:   scale = 1.0 / 60;  shift = 0.0; si_unit = CubicMeterPerSecond; return true;
                case CubicMeterPerMinuteEx: scale = 1.0 / 60;  shift = 0.0; si_unit = CubicMeterPerSecond; return true;
                case CubicMeterPerHour:     scale = 1.0 / 3600; shift = 0.0; si_unit = CubicMeterPerSecond; return true;
                case CubicMeterPerHourEx:   scale = 1.0 / 3600; shift = 0.0; si_unit = CubicMeterPerSecond; return true;
                // Gallon flows are the gallon volume divided by 3600 or 60. Here 0.003785411784 /
                // 60 = 6.30901964e-5, and the per-hour value is rounded to nine digits.
                case GallonPerHour:         scale = 1.05150327e-6; shift = 0.0; si_unit = CubicMeterPerSecond; return true;
                case GallonPerMinute:       scale = 6.30901964e-5; shift = 0.0; si_unit = CubicMeterPerSecond; return true;

                // mass flow rate
                case KilogrammPerSecond:    scale = 1.0;       shift = 0.0; si_unit = KilogrammPerSecond; return true;
                // 1 kg/h is 1/3600 ≈ 2.778e-4 kg/s.
                case KilogrammPerHour:      scale = 1.0 / 3600.0; shift = 0.0; si_unit = KilogrammPerSecond; return true;

                // thermal power                
                case JoulePerHour:       scale = 1.0 / 3600.0; shift = 0.0; si_unit = Watt; return true;
                // Energy per hour is divided by 3600 seconds to give watts. For example, 1 kJ/h is
                // 1e3 / 3600 ≈ 0.2778 W.
                case KiloJoulePerHour:   scale = 1e3 / 3600.0; shift = 0.0; si_unit = Watt; return true;
                case MegaJoulePerHour:   scale = 1e6 / 3600.0; shift = 0.0; si_unit = Watt; return true;
                case GigaJoulePerHour:   scale = 1e9 / 3600.0; shift = 0.0; si_unit = Watt; return true;
                case Watt:               scale = 1.0;         shift = 0.0; si_unit = Watt; return true;
                case KiloWatt:           scale = 1e3;         shift = 0.0; si_unit = Watt; return true;
                case MegaWatt:           scale = 1e6;         shift = 0.0; si_unit = Watt; return true;
               

                // pressure
                case Bar:	            scale = 1e5;            shift = 0.0; si_unit = Pascal; return true;
                // 1 bar is 1e5 Pa, so 2.5 bar converts to 250000 Pa.
                case Pascal:            scale = 1.0;            shift = 0.0; si_unit = Pascal; return true;


                // The empty si_unit here never takes part in a comparison, because the false
                // return stops Transform first.
                default: scale = 1.0; shift = 0.0; si_unit = ""; return false;
            }
        }

        /// <summary>
        /// Converts by going into the base unit of unit_from and back out through unit_to. It
        /// returns false when either symbol is unknown or the two bases differ.
        /// </summary>
        public static bool Transform(double value, string unit_from, string unit_to, out double result)
        {
            // NaN is set first, because an out parameter must be assigned before each early
            // return. On failure, callers therefore see NaN.
            result = double.NaN;

            double scale_from = 1.0, shift_from = 0.0;
            string si_from;

            if (!getLinTransform(unit_from, out scale_from, out shift_from, out si_from))
                return false;

            double scale_to = 1.0, shift_to = 0.0;
            string si_to;

            if (!getLinTransform(unit_to, out scale_to, out shift_to, out si_to))
                return false;

            // Refuses units of different kinds. For example, l to kg has bases m3 and kg, so the
            // call returns false. The Volt, Amper and joule bases are literals equal to the
            // constants, and C# string != compares by value, so these still match.
            if (si_from != si_to) return false;

            // Inverts the target map: value_to = (base - shift_to) / scale_to. For 20 C to F, the
            // base is 20 * 1 + 273.15 = 293.15, then (293.15 - 255.3722) / (5/9) = 68. No known
            // unit has a zero scale, so the division is defined.
            result = ((scale_from * value + shift_from) - shift_to) / scale_to;

            return true;
        }

        #endregion
    }
}
