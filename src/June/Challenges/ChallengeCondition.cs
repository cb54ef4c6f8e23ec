/*
 * Defines the operator keys and value types used to evaluate challenge conditions. A condition
 * compares a calculated value with an expected value through an "op" key such as "eq" or "gt", and
 * turns the pair into a completion fraction through a per-operator percentage function.
 * ChallengeCondition<T> works on plain floats. GenericChallengeCondition<T> works on
 * ChallengeConditionValue, which wraps either a float or a string and defines arithmetic,
 * comparison and IConvertible rules for that mix. Both classes hand their lookup tables, property
 * sum and difference functions and casts to ChallengeConditionBase through overridden properties.
 */
using System;
using System.Collections.Generic;

namespace June.Challenges {
    /// <summary>
    /// Values for a condition's "prop_op" field, as the empty documents below use it.
    /// </summary>
    public class ChallengeConditionPropertyOperator {
        public const string Sum = "sum";
        public const string Difference = "diff";

        public static readonly String[] OPERATORS = new String [] {
            Sum,
            Difference
        };
    }
    /// <summary>
    /// Values for a condition's "op" field. They are the keys of every compare and percentage table
    /// in this file.
    /// </summary>
    public class ChallengeConditionOperator {
        public const string Equal = "eq";
        public const string NotEqual = "ne";
        public const string GreaterThan = "gt";
        public const string GreaterThanEqual = "gte";
        public const string LesserThan = "lt";
        public const string LesserThanEqual = "lte";

        public static readonly String[] OPERATORS = new String [] {
            Equal,
            NotEqual,
            GreaterThan,
            GreaterThanEqual,
            LesserThan,
            LesserThanEqual
        };
    }

    /// <summary>
    /// A condition over plain floats.
    /// </summary>
    public class ChallengeCondition<T> : ChallengeConditionBase<T, float> {
        public ChallengeCondition(T parent, IDictionary<string, object> doc)
            : base(parent, doc) {

        }

        /// <summary>
        /// Factory whose shape matches the (document, parent) constructor delegate that
        /// ChallengeBase expects.
        /// </summary>
        public static ChallengeCondition<T0> GetChallengeCondition<T0>(IDictionary<string, object> doc, T0 parent) {
            return new ChallengeCondition<T0>(parent, doc);
        }

        /// <summary>
        /// A blank condition: one empty property name, summed, tested for equality against 0.
        /// </summary>
        public static IDictionary<string, object> GetEmptyChallengeDoc() {
            return new Dictionary<string, object>() {
                { "prop", new List<object>() { string.Empty }},
                { "prop_op", ChallengeConditionPropertyOperator.Sum },
                { "op", ChallengeConditionOperator.Equal },
                { "val", 0f }
            };
        }

        /// <summary>
        /// In every lambda the first argument is the calculated value and the second is the
        /// expected value.
        /// </summary>
        protected static readonly Dictionary<string, Func<float, float, bool>> _CompareFunctionsFloat = new Dictionary<string, Func<float, float, bool>>() {
            { ChallengeConditionOperator.Equal,(float cal, float exp) => cal == exp },
            { ChallengeConditionOperator.NotEqual, (float cal, float exp) => cal != exp },
            { ChallengeConditionOperator.GreaterThan, (float cal, float exp) => cal > exp },
            { ChallengeConditionOperator.GreaterThanEqual, (float cal, float exp) => cal >= exp },
            { ChallengeConditionOperator.LesserThan, (float cal, float exp) => cal < exp },
            { ChallengeConditionOperator.LesserThanEqual, (float cal, float exp) => cal <= exp }
        };

        /// <summary>
        /// For eq, ne, gt and gte, progress is calculated / expected; for lt and lte it is inverted
        /// to expected / calculated. Example: gt with expected 10 and calculated 4 gives 0.4; lt
        /// with expected 5 and calculated 20 gives 0.25. Nothing here clamps the result, so
        /// calculated 15 against expected 10 gives 1.5.
        /// </summary>
        protected static readonly Dictionary<string, Func<float, float, float>> _CalculatePercentageFunctions = new Dictionary<string, Func<float, float, float>>() {
            { ChallengeConditionOperator.Equal, Divide },
            { ChallengeConditionOperator.NotEqual, Divide },
            { ChallengeConditionOperator.GreaterThan, Divide },
            { ChallengeConditionOperator.GreaterThanEqual, Divide },
            { ChallengeConditionOperator.LesserThan, (float cal, float exp) => Divide(exp, cal) },
            { ChallengeConditionOperator.LesserThanEqual, (float cal, float exp) => Divide(exp, cal) }
        };

        /// <summary>
        /// A zero denominator yields 0 instead of infinity or NaN.
        /// </summary>
        protected static float Divide(float numerator, float denominator) {
            float value = 0f;
            if (denominator != 0f) {
                value = numerator / denominator;
            }

            return value;
        }

        /// <summary>
        /// Combiners for multiple properties: sum adds, diff subtracts the second value from the
        /// first.
        /// </summary>
        protected static readonly Func<float, float, float> _SumFunction = (float f1, float f2) => f1 + f2;
        protected static readonly Func<float, float, float> _DiffFunction = (float f1, float f2) => f1 - f2;

        public override Dictionary<string, Func<float, float, bool>> CompareFunctions {
            get { return _CompareFunctionsFloat; }
        }

        public override Func<float, float, float> PropertySumFunction {
            get { return _SumFunction; }
        }

        public override Func<float, float, float> PropertyDiffFunction {
            get { return _DiffFunction; }
        }

        public override Dictionary<string, Func<float, float, float>> CalculatePercentageFunctions {
            get { return _CalculatePercentageFunctions; }
        }
    }

    /// <summary>
    /// Holds either a float or a string, and IsString says which one. Null input becomes the float
    /// 0, and any non-string input is converted to float.
    /// </summary>
    public class ChallengeConditionValue : IComparable<ChallengeConditionValue>, IConvertible {
        private object _Value;
        public bool IsString {
            get;
            private set;
        }

        public float FloatValue {
            get {
                // Returns 0 whenever the stored value is a string.
                return (null != _Value && _Value is float) ? (float)_Value : 0f;
            }
        }

        public string StringValue {
            // The cast throws InvalidCastException when a float is stored, so read IsString first.
            get { return (string)_Value; }
        }

        /// <summary>
        /// Convert.ToSingle accepts numeric and other IConvertible inputs, e.g. int 7 becomes 7f
        /// and double 2.5 becomes 2.5f. Other types make it throw.
        /// </summary>
        public ChallengeConditionValue(object obj) {
            IsString = obj is string;
            if (null == obj) {
                IsString = false;
                _Value = 0f;
            } else if (!IsString) {
                _Value = Convert.ToSingle(obj);
            } else {
                _Value = (string)obj;
            }
        }
        public static ChallengeConditionValue Get(object obj) {
            return new ChallengeConditionValue(obj);
        }

        /// <summary>
        /// Two strings use string.CompareTo and two floats use float.CompareTo. Mixed kinds or a
        /// null other always give -1.
        /// </summary>
        public int CompareTo(ChallengeConditionValue other) {
            if (null != other) {
                if (IsString && other.IsString) {
                    return this.StringValue.CompareTo(other.StringValue);
                } else if (!IsString && !other.IsString) {
                    return this.FloatValue.CompareTo(other.FloatValue);
                }
            }

            return -1;
        }

        /// <summary>
        /// These implicit conversions let float, double, int and string literals stand in for
        /// values. Doubles and ints are narrowed to float.
        /// </summary>
        public static implicit operator ChallengeConditionValue(float floatValue) {
            return ChallengeConditionValue.Get(floatValue);
        }
        public static implicit operator ChallengeConditionValue(string strValue) {
            return ChallengeConditionValue.Get(strValue);
        }
        public static implicit operator ChallengeConditionValue(double dValue) {
            return ChallengeConditionValue.Get(Convert.ToSingle(dValue));
        }
        public static implicit operator ChallengeConditionValue(int iValue) {
            return ChallengeConditionValue.Get(Convert.ToSingle(iValue));
        }

        /// <summary>
        /// Two strings concatenate and two floats add. Mixed kinds or any null operand return val1
        /// unchanged, which may be null.
        /// </summary>
        public static ChallengeConditionValue operator +(ChallengeConditionValue val1, ChallengeConditionValue val2) {
            if (null != val1 && null != val2) {
                if (val1.IsString && val2.IsString) {
                    return ChallengeConditionValue.Get(val1.StringValue + val2.StringValue);
                } else if (!val1.IsString && !val2.IsString) {
                    return ChallengeConditionValue.Get(val1.FloatValue + val2.FloatValue);
                }
            }

            return val1;
        }

        /// <summary>
        /// Two strings remove every occurrence of val2 from val1, e.g. "abcab" - "ab" gives "c".
        /// Mixed kinds take the float branch, where the string side reads as 0, so 5 - "x" gives 5.
        /// </summary>
        public static ChallengeConditionValue operator -(ChallengeConditionValue val1, ChallengeConditionValue val2) {
            if (null != val1 && null != val2) {
                if (val1.IsString && val2.IsString) {
                    return ChallengeConditionValue.Get(val1.StringValue.Replace(val2.StringValue, string.Empty));
                } else {
                    return ChallengeConditionValue.Get(val1.FloatValue - val2.FloatValue);
                }
            }

            return val1;
        }

        /// <summary>
        /// ReferenceEquals handles two nulls or the same instance. The casts to object avoid
        /// calling this operator recursively.
        /// </summary>
        public static bool operator ==(ChallengeConditionValue val1, ChallengeConditionValue val2) {
            if (Object.ReferenceEquals(val1, val2)) {
                return true;
            }

            if ((object)val1 == null || (object)val2 == null) {
                return false;
            }

			// Mixed kinds fall to the float comparison with the string side as 0, so "abc" == 0 is
			// true.
			if (val1.IsString && val2.IsString) {
				return (val1.StringValue == val2.StringValue);
			} else {

				return (val1.FloatValue == val2.FloatValue);
			}
        }

        public static bool operator !=(ChallengeConditionValue val1, ChallengeConditionValue val2) {
            return !(val1 == val2);
        }

        /// <summary>
        /// Operands are dereferenced directly, so neither may be null. Two strings always give
        /// false; mixed kinds compare floats with the string side as 0.
        /// </summary>
        public static bool operator >(ChallengeConditionValue val1, ChallengeConditionValue val2) {
            if (val1.IsString && val2.IsString)
                return false;
            else
                return val1.FloatValue > val2.FloatValue;
        }

        /// <summary>
        /// The same rules as &gt;, with the comparison reversed.
        /// </summary>
        public static bool operator <(ChallengeConditionValue val1, ChallengeConditionValue val2) {
            if (val1.IsString && val2.IsString)
                return false;
            else
                return val1.FloatValue < val2.FloatValue;
        }

        /// <summary>
        /// For two strings, &gt;= and &lt;= reduce to equality.
        /// </summary>
        public static bool operator >=(ChallengeConditionValue val1, ChallengeConditionValue val2) {
            if (val1.IsString && val2.IsString)
                return (val1.StringValue == val2.StringValue);
            else
                return val1.FloatValue >= val2.FloatValue;
        }

        public static bool operator <=(ChallengeConditionValue val1, ChallengeConditionValue val2) {
            if (val1.IsString && val2.IsString)
                return (val1.StringValue == val2.StringValue);
            else
                return val1.FloatValue <= val2.FloatValue;
        }

        public TypeCode GetTypeCode() {
            return TypeCode.Object;
        }

        /// <summary>
        /// Strings go through bool.Parse, which accepts only "true" or "false" in any case and
        /// throws FormatException otherwise. Floats are true only when positive, so -1 gives false.
        /// </summary>
        public bool ToBoolean(IFormatProvider provider) {
            if (IsString) {
                return bool.Parse(StringValue);
            } else {
                return FloatValue > 0;
            }
        }

        public byte ToByte(IFormatProvider provider) {
            if (IsString) {
                return 0;
            } else {
                return 0;
            }
        }

        public char ToChar(IFormatProvider provider) {
            if (IsString) {
                return '\0';
            } else {
                return '\0';
            }
        }

        public DateTime ToDateTime(IFormatProvider provider) {
            return DateTime.MinValue;
        }

        public decimal ToDecimal(IFormatProvider provider) {
            if (IsString) {
                return new decimal(0);
            } else {
                // Strings convert to 0; floats go through Convert.
                return Convert.ToDecimal(FloatValue);
            }
        }

        public double ToDouble(IFormatProvider provider) {
            if (IsString) {
                return 0;
            } else {
                return Convert.ToDouble(FloatValue);
            }
        }

        /// <summary>
        /// Convert rounds halves to even, so 2.5 gives 2 and 3.5 gives 4. A value outside the Int16
        /// range throws OverflowException.
        /// </summary>
        public Int16 ToInt16(IFormatProvider provider) {
            if (IsString) {
                return 0;
            } else {
                return Convert.ToInt16(FloatValue);
            }
        }

        /// <summary>
        /// Same rounding as ToInt16, with the Int32 range.
        /// </summary>
        public Int32 ToInt32(IFormatProvider provider) {
            if (IsString) {
                return 0;
            } else {
                return Convert.ToInt32(FloatValue);
            }
        }

        /// <summary>
        /// Same rounding, with the Int64 range.
        /// </summary>
        public Int64 ToInt64(IFormatProvider provider) {
            if (IsString) {
                return 0;
            } else {
                return Convert.ToInt64(FloatValue);
            }
        }

        public sbyte ToSByte(IFormatProvider provider) {
            if (IsString) {
                return 0;
            } else {
                return (sbyte)0;
            }
        }

        /// <summary>
        /// Strings read as 0.
        /// </summary>
        public float ToSingle(IFormatProvider provider) {
            if (IsString) {
                return 0;
            } else {
                return FloatValue;
            }
        }

        /// <summary>
        /// Floats give an empty string here, while the parameterless ToString formats the number.
        /// </summary>
        public string ToString(IFormatProvider provider) {
            if (IsString) {
                return StringValue;
            } else {
                return string.Empty;
            }
        }

        /// <summary>
        /// conversionType is ignored, and the stored float or string is returned as is.
        /// </summary>
        public object ToType(Type conversionType, IFormatProvider provider) {
            return _Value;
        }

        /// <summary>
        /// Negative floats, or floats too large for the unsigned type, make Convert throw
        /// OverflowException. Halves round to even.
        /// </summary>
        public UInt16 ToUInt16(IFormatProvider provider) {
            if (IsString) {
                return 0;
            } else {
                return Convert.ToUInt16(FloatValue);
            }
        }

        public UInt32 ToUInt32(IFormatProvider provider) {
            if (IsString) {
                return 0;
            } else {
                return (UInt32)Convert.ToUInt32(FloatValue);
            }
        }

        public UInt64 ToUInt64(IFormatProvider provider) {
            if (IsString) {
                return 0;
            } else {
                return (UInt64)Convert.ToUInt64(FloatValue);
            }
        }

        public override string ToString() {
            if (IsString) {
                return StringValue;
            }
            // Formats the float with the current culture.
            return FloatValue + "";
        }
    }

    /// <summary>
    /// The same operator scheme as ChallengeCondition, over ChallengeConditionValue, so the
    /// expected "val" may also be a string.
    /// </summary>
    public class GenericChallengeCondition<TChallenge> : ChallengeConditionBase<TChallenge, ChallengeConditionValue> {
        public GenericChallengeCondition(TChallenge parent, IDictionary<string, object> doc)
            : base(parent, doc) {

        }

        /// <summary>
        /// Each entry defers to the ChallengeConditionValue operators, so their mixed-kind and
        /// string rules apply, e.g. gt between two strings is always false.
        /// </summary>
        private static Dictionary<string, Func<ChallengeConditionValue, ChallengeConditionValue, bool>> _CompareFunctions = new Dictionary<string, Func<ChallengeConditionValue, ChallengeConditionValue, bool>>() {
            {
                ChallengeConditionOperator.Equal,
                (ChallengeConditionValue cal, ChallengeConditionValue exp) => cal == exp
            }, {
                ChallengeConditionOperator.NotEqual,
                (ChallengeConditionValue cal, ChallengeConditionValue exp) => cal != exp
            }, {
                ChallengeConditionOperator.GreaterThan,
                (ChallengeConditionValue cal, ChallengeConditionValue exp) => cal > exp
            }, {
                ChallengeConditionOperator.GreaterThanEqual,
                (ChallengeConditionValue cal, ChallengeConditionValue exp) => cal >= exp
            }, {
                ChallengeConditionOperator.LesserThan,
                (ChallengeConditionValue cal, ChallengeConditionValue exp) => cal < exp
            }, {
                ChallengeConditionOperator.LesserThanEqual,
                (ChallengeConditionValue cal, ChallengeConditionValue exp) => cal <= exp
            }
        };

        /// <summary>
        /// The same direction rules as the float table, e.g. lte with expected 3 and calculated 6
        /// gives 0.5.
        /// </summary>
        private static Dictionary<string, Func<ChallengeConditionValue, ChallengeConditionValue, float>> _Percentage = new Dictionary<string, Func<ChallengeConditionValue, ChallengeConditionValue, float>>() {
            { ChallengeConditionOperator.Equal, Divide },
            { ChallengeConditionOperator.NotEqual, Divide },
            { ChallengeConditionOperator.GreaterThan, Divide },
            { ChallengeConditionOperator.GreaterThanEqual, Divide },
            { ChallengeConditionOperator.LesserThan, (ChallengeConditionValue cal, ChallengeConditionValue exp) => Divide(exp, cal) },
            { ChallengeConditionOperator.LesserThanEqual, (ChallengeConditionValue cal, ChallengeConditionValue exp) => Divide(exp, cal) }
        };

        protected static float Divide(ChallengeConditionValue numerator, ChallengeConditionValue denominator) {
            float value = 0f;
            // Returns 0 when either side is null or a string, or when the denominator is 0.
            if (null != numerator && null != denominator && !numerator.IsString && !denominator.IsString && denominator.FloatValue != 0f) {
                value = numerator.FloatValue / denominator.FloatValue;
            }

            return value;
        }

        public override Dictionary<string, Func<ChallengeConditionValue, ChallengeConditionValue, bool>> CompareFunctions {
            get { return _CompareFunctions; }
        }

        public override Dictionary<string, Func<ChallengeConditionValue, ChallengeConditionValue, float>> CalculatePercentageFunctions {
            get { return _Percentage; }
        }

        public override Func<ChallengeConditionValue, ChallengeConditionValue, ChallengeConditionValue> PropertySumFunction {
            get { return SUM; }
        }
        /// <summary>
        /// A null side is replaced by the neutral value of the other side's kind: an empty string
        /// or 0. At least one argument must be non-null. Mixed kinds give float 0, whereas the +
        /// operator would return val1.
        /// </summary>
        public static ChallengeConditionValue SUM(ChallengeConditionValue val1, ChallengeConditionValue val2) {
            if (null == val1 && null != val2) {
                val1 = val2.IsString ? new ChallengeConditionValue(string.Empty) : new ChallengeConditionValue(0f);
            }

            if (null == val2 && null != val1) {
                val2 = val1.IsString ? new ChallengeConditionValue(string.Empty) : new ChallengeConditionValue(0f);
            }

            if (!val1.IsString && !val2.IsString) {
                return ChallengeConditionValue.Get(val1.FloatValue + val2.FloatValue);
            } else if (val1.IsString && val2.IsString) {
                return ChallengeConditionValue.Get(val1.StringValue + val2.StringValue);
            }

            return new ChallengeConditionValue(0f);
        }

        public override Func<ChallengeConditionValue, ChallengeConditionValue, ChallengeConditionValue> PropertyDiffFunction {
            get { return DIFF; }
        }
        /// <summary>
        /// The same null handling as SUM. Mixed kinds give float 0, whereas the - operator would
        /// subtract with the string side as 0.
        /// </summary>
        public static ChallengeConditionValue DIFF(ChallengeConditionValue val1, ChallengeConditionValue val2) {
            if (null == val1 && null != val2) {
                val1 = val2.IsString ? new ChallengeConditionValue(string.Empty) : new ChallengeConditionValue(0f);
            }

            if (null == val2 && null != val1) {
                val2 = val1.IsString ? new ChallengeConditionValue(string.Empty) : new ChallengeConditionValue(0f);
            }

            if (!val1.IsString && !val2.IsString) {
                return ChallengeConditionValue.Get(val1.FloatValue - val2.FloatValue);
            } else if (val1.IsString && val2.IsString) {
                return ChallengeConditionValue.Get(val1.StringValue.Replace(val2.StringValue, string.Empty));
            }

            return new ChallengeConditionValue(0f);
        }

        /// <summary>
        /// Wraps raw document values as ChallengeConditionValue.
        /// </summary>
        public override Func<object, ChallengeConditionValue> Cast {
            get { return ChallengeConditionValue.Get; }
        }

        /// <summary>
        /// Reads "val" from the condition's record: int 10 becomes 10f, a string stays a string,
        /// and a missing key becomes float 0.
        /// </summary>
        public override ChallengeConditionValue ValueExpected {
            get {
                if (null != _Record && _Record.ContainsKey("val")) {
                    return ChallengeConditionValue.Get(_Record["val"]);
                }

                return ChallengeConditionValue.Get(0f);
            }
        }

        /// <summary>
        /// Factory in the delegate shape ChallengeBase needs; Challenge passes it to its base
        /// constructor.
        /// </summary>
        public static GenericChallengeCondition<T> GetChallengeCondition<T>(IDictionary<string, object> doc, T parent) {
            return new GenericChallengeCondition<T>(parent, doc);
        }

        /// <summary>
        /// A blank condition: one empty property name, summed, tested for equality against 0.
        /// </summary>
        public static IDictionary<string, object> GetEmptyChallengeDoc() {
            return new Dictionary<string, object>() {
                { "prop", new List<object>() { string.Empty }},
                { "prop_op", ChallengeConditionPropertyOperator.Sum },
                { "op", ChallengeConditionOperator.Equal },
                { "val", 0f }
            };
        }
    }
}
