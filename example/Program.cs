// The README's example: the default flow, saved and restored, walked with the Key=Value
// arguments as the visitor's data fields, then drawn as a DOT diagram.
using System;
using Stateless.Graph;
using zalsaRel.Core.AppFlow;
using zalsaRel.Core.AppFlow.Logic;
using zalsaRel.Core.AppFlow.Model;

var flow = new ScreenFlowFactory().BuildDefaultFlow();
var manager = new ScreenFlowManager(flow.RestoreFromDTO(flow.SaveToDTO()));
foreach (var argument in args)
{
    var pair = argument.Split('=', 2);
    manager.DataFields[pair[0]] = pair[1];
}

Console.WriteLine(manager.CurrentStateParameters.ScreenType);
while (manager.CurrentStateParameters.ScreenType != ScreenType.FlowCompleted)
{
    if (!manager.TriggerState(TriggerType.NextStep))
    {
        Console.WriteLine("NextStep refused; back to " + manager.CurrentStateParameters.ScreenType);
        break;
    }
    Console.WriteLine(manager.CurrentStateParameters.ScreenType);
}

Console.WriteLine(UmlDotGraphSimplifier.Clean(UmlDotGraph.Format(manager.Info)));
