/*
 * Evaluates a challenge whose conditions are GenericChallengeCondition instances built from the
 * "cond" array of its document. UpdateStatus runs every condition against a stats lookup and marks
 * the challenge complete once all of them pass. Both completion percentages average the
 * per-condition values and return 1 once the challenge is complete or rewarded. A separate Data
 * dictionary holds extra values, and SetDataValue sets IsDirty only when a key is added or its
 * value changes.
 */
using System;
using System.Linq;
using System.Collections.Generic;

namespace June.Challenges {
    public class Challenge : ChallengeBase<Challenge, GenericChallengeCondition<Challenge>> {
        public Challenge(IDictionary<string, object> doc) : base(GenericChallengeCondition<Challenge>.GetChallengeCondition<Challenge>, doc) {
        }

        public float LastCompletionPercentage {
            get {
                if (IsComplete || IsRewarded) {
                    return 1f;
                }

                // Math.Max keeps the divisor at least 1, so a challenge with no conditions reports
                // 0 instead of dividing by zero.
                float progress = 0f, denominator = Math.Max(this.Conditions.Count, 1);
                foreach (GenericChallengeCondition<Challenge> condition in this.Conditions) {
                    progress += condition.LastCompletionPercentage;
                }

                // Example: two conditions at 0.5 and 1.0 give 1.5 / 2 = 0.75.
                return progress / denominator;
            }
        }

        /// <summary>
        /// -1 marks "no stored value"; UpdateStatus resets it to that sentinel before
        /// recalculating.
        /// </summary>
        protected float _CompletionPercentage = -1f;

        public override float CompletionPercentage {
            get {
                if (IsComplete || IsRewarded) {
                    return 1f;
                }

                float progress = 0f, denominator = Math.Max(this.Conditions.Count, 1);
                foreach (GenericChallengeCondition<Challenge> condition in this.Conditions) {
                    progress += condition.CompletionPercentage;
                }
                float result = progress / denominator;
                // When the conditions average to exactly 0 and a stored value other than -1 is
                // present, the stored value is returned instead, e.g. 0.4 rather than 0.
                if (result == 0f && _CompletionPercentage != -1f) {
                    return _CompletionPercentage;
                }

                return result;
            }
        }

        protected IDictionary<string, object> _Data;
        public virtual IDictionary<string, object> Data {
            get {
                if (null == _Data) {
                    _Data = new Dictionary<string, object>();
                }

                return _Data;
            }
        }

        public override bool UpdateStatus(Func<string, object> getStats) {
            bool result = true;
            _CompletionPercentage = -1f;
            Util.Log("[Challenge] Calculating: " + Id);
            foreach (GenericChallengeCondition<Challenge> condition in Conditions) {
                // &= does not short-circuit, so UpdateCondition still runs on every condition
                // after one fails. With no conditions, result stays true.
                result &= condition.UpdateCondition(getStats);
            }

            // IsComplete is only ever raised here, never cleared. Its setter runs only on the
            // false-to-true change, so its IsDirty and IsRecentlyCompleted flags fire once.
            if (!IsComplete && result) {
                IsComplete = result;
            }

            return result;
        }

        public virtual object GetDataValue(string key) {
            if (null != this.Data && this.Data.ContainsKey(key)) {
                return this.Data[key];
            }

            // A missing key yields a boxed float 0 rather than null, so callers that unbox to
            // float get 0.
            return 0f;
        }

        public virtual void SetDataValue(string key, object value) {
            if (null != this.Data && this.Data.ContainsKey(key)) {
                // Only a changed value marks the challenge dirty. A stored null compares safely.
                if (!object.Equals(this.Data[key], value)) {
                    IsDirty = true;
                    this.Data[key] = value;
                }
            } else if (null != this.Data && !this.Data.ContainsKey(key)) {
                IsDirty = true;
                this.Data.Add(key, value);
            }
        }
    }
}
