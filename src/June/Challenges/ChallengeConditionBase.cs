/*
 * Models one challenge condition read from a document: which stat properties to read, how to
 * combine them, the comparison operator and the expected value. UpdateCondition gets the value
 * through a stats lookup, folds several properties into one, compares the result to the expected
 * value and writes the completion fraction back into the document. Subclasses supply the compare,
 * percentage, sum and diff functions for TValue. LastCalculatedValue, IsValid and the percentages
 * are state that callers such as Mission.UpdateText read afterwards.
 */
using System;
using System.Collections.Generic;
using M31;
using P31RestKit;

namespace June.Challenges
{
	public abstract class ChallengeConditionBase<TParent, TValue> : BaseModel
	{
		/// <summary>
		/// Both dictionaries are keyed by the Operator string taken from the document.
		/// </summary>
		public abstract Dictionary<string, Func<TValue, TValue, bool>> CompareFunctions { get; }
		public abstract Dictionary<string, Func<TValue, TValue, float>> CalculatePercentageFunctions { get; }
		public abstract Func<TValue, TValue, TValue> PropertySumFunction { get; }
		public abstract Func<TValue, TValue, TValue> PropertyDiffFunction { get; }

		/// <summary>
		/// -1 means the stored percentage has not been read yet.
		/// </summary>
		private float _LastCompletionPercentage = -1;
		public ChallengeConditionBase (TParent parent, IDictionary<string,object> doc) : base(doc)
		{
			Parent = parent;
		}

		public int Sequence
		{
			get
			{
				return GetInt(Schema.ChallengeInfo.ConditionFields.Sequence);
			}
		}

		public string UpdateTextFormat
		{
			get
			{
				return GetString(Schema.ChallengeInfo.ConditionFields.UpdateText);
			}
		}

		public string UpdateText
		{
			get
			{
				// A format receives {0} as the calculated value and {1} as the expected value.
				// Without one, the text reads like "3/5".
				return !string.IsNullOrEmpty(UpdateTextFormat) ? string.Format(UpdateTextFormat, LastCalculatedValue, ValueExpected) : string.Format("{0}/{1}", LastCalculatedValue, ValueExpected);
			}
		}

		public TParent Parent { get; protected set; }
		public TValue LastCalculatedValue { get; protected set; }
		public string[] Properties
		{
			get
			{
				return GetStringList(Schema.ChallengeInfo.ConditionFields.Properties).ToArray();
			}
		}

		public string PropertyOperator
		{
			get
			{
				return GetString(Schema.ChallengeInfo.ConditionFields.PropertyOperator);
			}
		}

		public string Operator
		{
			get
			{
				return GetString(Schema.ChallengeInfo.ConditionFields.Operator);
			}
		}

		public string ValueExpectedAsStr
		{
			get
			{
				return GetAsString(Schema.ChallengeInfo.ConditionFields.Value);
			}
		}

		public virtual TValue ValueExpected
		{
			get
			{
				// The expected value is parsed from the field's string form; for example, "5"
				// becomes 5 when TValue is int.
				return (TValue)Convert.ChangeType(ValueExpectedAsStr, typeof(TValue));
			}
		}

		public bool IsValid { get; protected set; }

		public float LastCompletionPercentage
		{
			get
			{
				// The first read caches the stored percentage. The setter refreshes the cache to
				// the old value before writing, so if the stored value is 0.4 and an update sets
				// 0.6, this returns 0.4.
				if(_LastCompletionPercentage == -1)
				{
					_LastCompletionPercentage = CompletionPercentage;
				}

				return _LastCompletionPercentage;
			}
		}

		public float CompletionPercentage
		{
			get
			{
				return GetFloat(Schema.ChallengeInfo.CompletionPercentage);
			}
			set
			{
				_LastCompletionPercentage = GetFloat(Schema.ChallengeInfo.CompletionPercentage);
				Set(Schema.ChallengeInfo.CompletionPercentage, value);
			}
		}

		public virtual Func<object, TValue> Cast
		{
			get
			{
				// A plain unbox, which throws when the boxed type differs from TValue, such as a
				// boxed float for an int TValue. The caller below then logs the error and uses
				// default(TValue).
				return (obj) => (TValue)obj;
			}
		}

		public bool UpdateCondition(GameStats raceStats)
		{
			return UpdateCondition((key) => raceStats.GetFieldValue(key));
		}

		public bool UpdateCondition(Func<string, object> stats)
		{
			return UpdateCondition((key) => 
			{
				try
				{   
					return Cast(stats(key));
				}
				catch(Exception ex)
				{
					Util.Log("[ChallengeBase] ERROR, UPDATE-CONDITION, KEY:" + key + ", " + (stats(key) != null ? stats(key).GetType().ToString() : "null") +", "+ex);
				}
				
				return default(TValue);
			});
		}

		public bool UpdateCondition(Func<string, TValue> stats)
		{
			// The order matters: IsValid needs the fresh value, and the percentage is forced to
			// 1.0 once the condition is met.
			LastCalculatedValue = FetchPropertyValue(stats, Properties, PropertyOperator);

			IsValid = CompareValues(LastCalculatedValue, ValueExpected, Operator);

			CompletionPercentage = IsValid ? 1.0f : CalculateCompletionPercentage(LastCalculatedValue, ValueExpected, Operator);

			Util.Log("[Challenge] (" + string.Join(",", Properties) + ") Op:" + Operator + " Calc:" + LastCalculatedValue + " Exp:" + ValueExpectedAsStr +" %:"+ CompletionPercentage);

			return IsValid;
		}

		public virtual TValue FetchPropertyValue(Func<string, TValue> getStats, string[] properties, string propOperator)
		{
			TValue calculated = default(TValue);

			// With several properties, the fold starts from default(TValue). For example, with a
			// summing PropertySumFunction, properties valued 2 and 3 give 0+2, then 2+3, which is
			// 5.
			if(properties != null && properties.Length > 1)
			{
				foreach(var prop in properties)
				{
					calculated = FetchPropertyValue(calculated, prop, propOperator, getStats);
				}
			}
			else if(properties != null && properties.Length > 0)
			{
				calculated = getStats(properties[0]);
			}
			
			return calculated;
		}

		protected virtual TValue FetchPropertyValue(TValue currentValue, string property, string propOperator, Func<string,TValue> getStats)
		{
			var val = getStats(property);
			var returnedValue = default(TValue);

			// The match ignores case. An unknown operator returns default(TValue), which drops the
			// running value. PropertyOperator must be non-null whenever several properties are
			// listed.
			switch(propOperator.ToLower())
			{
				case "sum":
					returnedValue = PropertySumFunction(currentValue, val);
					break;
				case "diff":
					returnedValue = PropertyDiffFunction(currentValue, val);
					break;
				default:
					break;
			}

			return returnedValue;
		}

		public virtual bool CompareValues(TValue calculated, TValue expected, string compareOperator)
		{
			bool result = false;
			
			// An operator with no compare function counts as not met.
			if(CompareFunctions != null && CompareFunctions.ContainsKey(compareOperator))
			{
				result = CompareFunctions[compareOperator](calculated, expected);
			}
			else
			{
				Util.Log("[CompareValues] NOT SUPPORTED - " + ToString());
			}
			
			return result;
		}

		public virtual float CalculateCompletionPercentage(TValue calculated, TValue expected, string compareOperator)
		{
			float percentage = 00f;

			if(CalculatePercentageFunctions != null && CalculatePercentageFunctions.ContainsKey(compareOperator))
			{
				percentage = CalculatePercentageFunctions[compareOperator](calculated, expected);
			}
			else
			{
				Util.Log("[CalculateCompletionPercentage] NOT SUPPORTED - " + ToString());
			}

			// The result is capped at 1.0 but has no lower bound.
			return Math.Min(percentage, 1.0f);
		}

		public override string ToString()
		{
			return string.Format("[ChallengeCondition: Properties={0}, PropertyOperator={1}, Operator={2}, ValueExpected={3}]", string.Join(",", Properties), PropertyOperator, Operator, ValueExpected);
		}
	}
}
