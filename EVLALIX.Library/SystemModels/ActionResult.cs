/*
 * Return value for operations: an ActionResults code plus an optional description, with a generic
 * subclass that also carries a Model. The operators and Equals look only at the code, so a result
 * can be tested directly against an ActionResults value.
 */
using EVLALIX.Library.Enums;
using System;
using System.Runtime.Serialization;

namespace EVLALIX.Library.SystemModels
{
    [DataContract]
    public class ActionResult
    {
        /// <summary>
        /// Chains to the code constructor, so a bare new ActionResult() reports Success.
        /// </summary>
        public ActionResult()
            : this(ActionResults.Success)
        {
        }

        public ActionResult(ActionResults result)
        {
            Result = result;
        }

        public ActionResult(ActionResults result, string description)
        {
            Result = result;
            Description = description;
        }

        /// <summary>
        /// Description is taken from the enum value through GetEnumDescription.
        /// </summary>
        public ActionResult(ActionResults result, Enum enumValue)
        {
            Result = result;
            Description = enumValue.GetEnumDescription();
        }

        [DataMember]
        public ActionResults Result { get; set; }

        [DataMember]
        public string Description { get; set; }

        /// <summary>
        /// Lets callers write result == ActionResults.Success; only Result is compared and
        /// Description is ignored.
        /// </summary>
        public static bool operator ==(ActionResult actionResult, ActionResults code)
        {
            return actionResult.Result == code;
        }

        public static bool operator !=(ActionResult actionResult, ActionResults code)
        {
            return !(actionResult.Result == code);
        }

        /// <summary>
        /// Two results are equal when their codes match, whatever their descriptions.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is ActionResult)
                return ((ActionResult)obj).Result == Result;

            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    /// <summary>
    /// DataContract fills {0} with the contract name of T, so ActionResult&lt;User&gt; is
    /// serialized as ActionResultOfUser.
    /// </summary>
    [DataContract(Name = "ActionResultOf{0}")]
    public sealed class ActionResult<T> : ActionResult
    {
        public ActionResult()
            : this(ActionResults.Success)
        {
        }

        /// <summary>
        /// Each constructor here first runs the base parameterless constructor, which sets Success,
        /// and then overwrites Result where it takes a code.
        /// </summary>
        public ActionResult(ActionResults result)
        {
            Result = result;
        }

        public ActionResult(ActionResults result, string description)
        {
            Result = result;
            Description = description;
        }

        public ActionResult(ActionResults result, Enum enumValue)
        {
            Result = result;
            Description = enumValue.GetEnumDescription();
        }

        /// <summary>
        /// Result is never assigned here, so it keeps the Success set by the base constructor, and
        /// wrapping a model alone yields a successful result.
        /// </summary>
        public ActionResult(T model)
        {
            Model = model;
        }

        [DataMember]
        public T Model { get; set; }

        public static bool operator ==(ActionResult<T> actionResult, ActionResults result)
        {
            return actionResult.Result == result;
        }

        public static bool operator !=(ActionResult<T> actionResult, ActionResults result)
        {
            return !(actionResult.Result == result);
        }

        /// <summary>
        /// Other types fall through to the base Equals, so an ActionResult&lt;T&gt; equals a plain
        /// ActionResult with the same code.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is ActionResult<T>)
                return ((ActionResult<T>)obj).Result == Result;

            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
