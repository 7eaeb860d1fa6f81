/*
 * Sends its definition once, as soon as a valid one is found, then removes itself.
 */
using UnityEngine;

public class RawplotImpression : RawPlotBehaviour {

    protected override void OnGotValidDefintion() {
        base.OnGotValidDefintion();
        Rawplot.Track(definition);
        Destroy(this);
    }
}
