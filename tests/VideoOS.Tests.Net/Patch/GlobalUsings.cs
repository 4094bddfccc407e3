// The usings that 141's SDK build gives its sources implicitly, for its SqlResourceLoader compiled
// into this assembly.
global using System;
global using System.Collections.Generic;
global using System.IO;
global using System.Linq;
