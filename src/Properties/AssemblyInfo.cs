using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("SurfaceEditor.Tests")]
