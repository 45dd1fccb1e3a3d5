/*
 * Contract for a screen-flow tree: its activities, a Uid, one root activity, saving to and
 * restoring from a DTO, and lookups that search above or below an activity for a given ScreenType.
 */
using System;
using System.Collections.Generic;
using zalsaRel.Core.AppFlow.Model;

namespace zalsaRel.Core.AppFlow.Interfaces
{
    public interface IScreenFlow
    {
        IEnumerable<IScreenFlowActivity> Activities { get; }

        Guid Uid { get; }

        IScreenFlowActivity RootActivity { get; }

        void AddActivity(IScreenFlowActivity screenFlowActivity);

        ScreenFlowTreeDTO SaveToDTO();

        IScreenFlow RestoreFromDTO(ScreenFlowTreeDTO screenFlowDTO);

        IScreenFlowActivity FindParentNodeOfType(IScreenFlowActivity activity, ScreenType screenType);

        IScreenFlowActivity FindChildNodeOfType(IScreenFlowActivity activity, ScreenType screenType);
    }
}
