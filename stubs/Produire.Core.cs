// Stand-in for the Produire runtime (Produire.Core): an empty library.
[assembly: System.Reflection.AssemblyVersion("0.1.0.0")]
