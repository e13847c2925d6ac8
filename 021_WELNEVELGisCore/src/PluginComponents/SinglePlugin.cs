/*
 * Abstract base for plugins that uses the full type name as both Name and Id and leaves the
 * descriptive members null. It also wraps the subclass's Dispose(bool) so that it runs at most
 * once.
 */
using System;
using System.Drawing;
using WELNEVEL.GisCore.ScrutorInterfaces;

namespace WELNEVEL.GisCore.PluginComponents;

public abstract class SinglePlugin : ISinglePlugin, IPartImportsSatisfiedNotification
{
    /**
     * Flag indicating whether the instance has been disposed.
     */
    protected bool disposed;

    /**
     * Dispose managed resources...
     */
    protected abstract void Dispose(bool disposing);

    /**
     * Destructor
     */
    ~SinglePlugin()
    {
        DisposeImpl(false);
    }

    private void DisposeImpl(bool disposing)
    {
        // Example: a second Dispose() finds disposed already true and skips the subclass call.
        if (!disposed) Dispose(disposing);
        disposed = true;
    }

    public void Dispose()
    {
        DisposeImpl(true);
        // After an explicit dispose the finalizer is not needed, so Dispose(false) will not run
        // later.
        GC.SuppressFinalize(this);
    }

    public string Id => Name;

    public string Name => GetType().FullName;

    public string Description => null;

    public Bitmap Icon => null;

    public string Version => null;

    public PluginDependence[] Dependencies => null;

    public abstract void OnImportsSatisfied();

    public abstract string Title { get; }

    public abstract void Initialized();

    public abstract void ContentRendered();
}
