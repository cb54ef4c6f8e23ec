/*
 * Base for challenges backed by a document dictionary. Fields are read and written under short
 * keys such as "id", "nm", "ic" and "ir" through BaseModel's getters and Set. Conditions are built
 * lazily from the "cond" array using the constructor delegate passed in, and each one gets this
 * challenge as its parent. IsDirty and IsRecentlyCompleted track changes in memory, while
 * subclasses supply CompletionPercentage and UpdateStatus.
 */
using System;
using System.Collections.Generic;

namespace June.Challenges {
    /// <summary>
    /// T is the concrete challenge type itself, which lets the condition constructor receive the
    /// parent as T.
    /// </summary>
    public abstract class ChallengeBase<T, U> : BaseModel where T : ChallengeBase<T, U> where U : BaseModel {
        private Func<IDictionary<string, object>, T, U> _ItemCtor;
        protected List<U> _Conditions;

        public ChallengeBase(Func<IDictionary<string, object>, T, U> ctor, IDictionary<string, object> doc) : base(doc) {
            _ItemCtor = ctor;
        }

        public bool IsDirty { get; protected set; }
        public bool IsRecentlyCompleted { get; protected set; }
        public virtual string Id { get { return GetString("id"); } }
        public string Name { get { return GetString("nm"); } }
        public string Description { get { return GetString("dc"); } }
        public string Image { get { return GetString("img"); } }
        public int SortId { get { return GetInt("sort"); } }

        public virtual bool IsComplete {
            get { return GetBool("ic"); }
            set {
                // Any assignment marks the challenge dirty, even one that leaves "ic" unchanged.
                IsDirty = true;
                // IsRecentlyCompleted is set only on a false-to-true change of "ic", and nothing
                // in this class clears it.
                if (!GetBool("ic") && value) {
                    IsRecentlyCompleted = true;
                }

                Set("ic", value);
            }
        }

        public virtual bool IsRewarded {
            get { return GetBool("ir"); }
            set { Set("ir", value); }
        }

        public virtual List<U> Conditions {
            get {
                if (null == _Conditions) {
                    // The list is built once and cached. The cast through object is needed to turn
                    // this into the generic T.
                    _Conditions = GetModelListFromArray<U>("cond", (IDictionary<string, object> doc) => _ItemCtor(doc, (T)(object)this));
                }

                return _Conditions;
            }
        }

        public virtual string Rewards {
            get { return GetString("rwd"); }
        }

        public abstract float CompletionPercentage { get; }
        public abstract bool UpdateStatus(Func<string, object> values);


        public override string ToString() {
            return "Challenge";
        }

        public virtual void Claim() {
            // Unlike the IsComplete setter, this sets "ir" without touching IsDirty.
            Set("ir", true);
        }
    }
}
