using System;

namespace zalsaRel.Core.AppFlow.Interfaces
{
    public interface IScreenFlowActivity
    {
        /// <summary>
        /// On restore this gets a new value, and OriginalActivityId keeps the DTO id so parent
        /// links can be rebuilt.
        /// </summary>
        Guid Id { get; set; }

        /// <summary>
        /// In case of restore, keeps original id (from DTO) in order to restore links 
        /// </summary>
        Guid? OriginalActivityId { get; set; }

        /// <summary>
        /// Links to the parent activity; null is expected for the root.
        /// </summary>
        Guid? ParentActivityId { get; set; }

        /// <summary>
        /// Gets or sets the condition that should be satisfied in order to accept the screen.
        /// </summary>
        IGenericFlowCondition Condition { get; }

        IDeviceScreen ScreenParameters { get; }

        /// <summary>
        /// Some settings might not allow backward navigation
        /// </summary>
        bool AllowNavigateBack { get; }
    }
}
