// Prints the key and the properties of the query string given as the first argument.
using System;
using HashKeyGenerator;

var generator = new KeyGenerator { Query = args.Length > 0 ? args[0] : null };
Console.WriteLine("Key: " + generator.Key);
foreach (string name in generator.Properties)
    Console.WriteLine(name + "=" + generator.Properties[name]);
