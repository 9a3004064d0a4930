/*
 * Collects disposables and disposes all of them, in the order they were added, when the guard
 * itself is disposed through IDisposable.
 */
using System;
using System.Collections;

namespace Ixdalin.PelvaBex.Server
{
    public class ScopeGuard : IDisposable
    {

	    public static ScopeGuard EnGuard(params IDisposable[] guarded) {
		    return new ScopeGuard(guarded);
	    }

	    private ArrayList guarded = new ArrayList();
	    private ScopeGuard(params IDisposable[] disp) {
		    guarded.AddRange(disp);
	    }

	    public void Guard(IDisposable disp) {
		    guarded.Add(disp);
	    }

	    void IDisposable.Dispose() {
		    // If one Dispose throws, the remaining objects are not disposed.
		    foreach (IDisposable d in this.guarded) {
			    d.Dispose();
		    }
	    }
    }
}
