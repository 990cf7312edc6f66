// Stand-in for the Produire runtime (Produire.Data.Base and Produire.Office): an empty library.
[assembly: System.Reflection.AssemblyVersion("1.0.0.0")]
