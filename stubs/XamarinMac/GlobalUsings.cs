// Plain stand-in for the macOS bindings' `nfloat` type: a global alias of NFloat (consuming projects add the same line).
#pragma warning disable CS8981
global using nfloat = System.Runtime.InteropServices.NFloat;
