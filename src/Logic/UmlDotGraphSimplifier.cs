/*
 * Tidies a dot-notation graph text for rendering. It strips an error sub-graph and any line that
 * mentions certain navigation names, then squeezes out the blank lines this leaves. Finally it
 * switches the layout direction and shortens some labels, returning the result as an object.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;

using zalsaRel.Core.AppFlow;

namespace zalsaRel.Core.AppFlow.Logic
{
    public class UmlDotGraphSimplifier
    {
        /// <summary>
        /// Remove/hide the desired nodes/sub-graphs from the dot graph.
        /// </summary>
        /// <param name="graph">Dot-notation graph.</param>
        /// <returns>Cleaned up dot graph, ready to be rendered.</returns>
        public static object Clean(string graph)
        {
            // Each of these five patterns matches a whole line containing the quoted name, such as
            // "PrevStep", with at least one character on each side. Multiline lets ^ and $ match
            // at line bounds, so such lines become empty.
            var regexPrevStep = new Regex(@"^.+""PrevStep"".+$", RegexOptions.Compiled | RegexOptions.Multiline);
            var regexReset = new Regex(@"^.+""Reset"".+$", RegexOptions.Compiled | RegexOptions.Multiline);
            var regexChangeVisitorType = new Regex(@"^.+""ChangeVisitorType"".+$", RegexOptions.Compiled | RegexOptions.Multiline);
            var regexChangeVisitorDetails = new Regex(@"^.+""ChangeVisitorDetails"".+$", RegexOptions.Compiled | RegexOptions.Multiline);
            var regexChangePicture = new Regex(@"^.+""ChangePicture"".+$", RegexOptions.Compiled | RegexOptions.Multiline);
            // Singleline lets .+? cross newlines. This pattern therefore removes the shortest run
            // from a quoted HostNotFound_ with one to three digits up to the first FlowCompleted_,
            // followed by digits, a quote and "];", which can span several lines.
            var regexRemoveError = new Regex(@"""HostNotFound_\d{1,3}.+?FlowCompleted_\d+""];", RegexOptions.Compiled | RegexOptions.Singleline);

            graph = regexRemoveError.Replace(graph, "");
            graph = regexPrevStep.Replace(graph, "");
            graph = regexReset.Replace(graph, "");
            graph = regexChangeVisitorType.Replace(graph, "");
            graph = regexChangeVisitorDetails.Replace(graph, "");
            graph = regexChangePicture.Replace(graph, "");

            // Collapses the blank lines left behind by the removals into single newlines.
            graph = Regex.Replace(graph, @"\n\s*\n", "\n");
            // Changes the layout from left-to-right to top-to-bottom, shows _other_ as ELSE and
            // shortens "NextStep to "Next.
            graph = graph.Replace(@"rankdir=""LR""", @"rankdir=""TB""").Replace("_other_", "ELSE").Replace("\"NextStep", "\"Next");
            return graph;
        }
    }
}
