/*
 * Defines a condition that compares a named data field's value with an expected string, ignoring
 * case. A subclass marks the activity as skippable when the condition fails.
 */
using zalsaRel.Core.AppFlow.Interfaces;
using zalsaRel.Core.AppFlow.Model;
using System;

namespace zalsaRel.Core.AppFlow.Logic
{
    /// <summary>
    /// No fallback activity view should be used for this cinditon
    /// </summary>
    public class DataFieldConditionNoFallback : DataFieldCondition
    {
        /// <summary>
        /// This override is the subclass's only difference from the base; ToDTO carries the value
        /// through the virtual property.
        /// </summary>
        public override bool AllowToSkipActivityWhenUnsatisfied => true;

        public DataFieldConditionNoFallback() : base() { }
        public DataFieldConditionNoFallback(string fieldId, Operator opertor, string expectedfieldValue)
            : base(fieldId, opertor, expectedfieldValue) { }
    }

    public class DataFieldCondition : IFlowCondition<string>, IGenericFlowCondition
    {
        private Operator _operator;
        public Operator Operator
        {
            get { return _operator; }
            set { 
                _operator = value;
            }
        }

        public string ExpectedValue
        {
            get;
            set;
        }

        public string DataFieldId
        {
            get;
            set;           
        }

        public DataFieldCondition()
        {

        }
        public DataFieldCondition(string fieldId, Operator opertor, string expectedfieldValue)
        {
            Operator = opertor;
            this.DataFieldId = fieldId;
            // A null expected value becomes empty, so Check can call Equals on it. The
            // parameterless constructor leaves it null, so it must be set before Check.
            ExpectedValue = expectedfieldValue ?? string.Empty; 
        }

        /// <summary>
        /// For example, field "visitorType", Operator NotEquals and expected "Guest" give
        /// "visitorType NotEquals Guest".
        /// </summary>
        public string Label => $"{DataFieldId} {Operator} {ExpectedValue}";

        /// <summary>
        /// A null input is compared as empty, ignoring case under the invariant culture. NotEquals
        /// negates the result, and any other operator means equality. With "Yes" expected, the
        /// input "yes" gives true, or false under NotEquals.
        /// </summary>
        public bool Check(string value)
        {
            if(Operator == Operator.NotEquals)
            {
                return !ExpectedValue.Equals(value ?? string.Empty, StringComparison.InvariantCultureIgnoreCase);
            }
            else
            {
                return ExpectedValue.Equals(value ?? string.Empty, StringComparison.InvariantCultureIgnoreCase);
            }
        }
        public ScreenFlowConditionBaseDTO ToDTO()
        {
            return new DataFieldConditionDTO
            {
                Operator = this.Operator,
                Label = this.Label,
                DataFieldId = this.DataFieldId,
                ExpectedValue = this.ExpectedValue,
                AllowToSkipActivityWhenUnsatisfied = this.AllowToSkipActivityWhenUnsatisfied
            }; 
        }

        public virtual bool AllowToSkipActivityWhenUnsatisfied
        {
            get { return false; }
        }
    }
}
