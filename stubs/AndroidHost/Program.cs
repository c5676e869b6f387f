// The phone's console: `dotnet run --project stubs/AndroidHost` starts the app and prints its screen, then runs one command
// a line from standard input (see Phone), printing the screen after each. An argument names another app assembly.
using System;

using var phone = new AndroidHost.Phone( args.Length > 0 ? args[0] : null );
Console.WriteLine( phone.Start() );
string line;
while( (line = Console.ReadLine()) != null ) {
    line = line.Trim();
    if( line.Length == 0 || line.StartsWith( "#" ) ) {
        continue;
    }
    Console.WriteLine( "> " + line );
    Console.WriteLine( phone.Run( line ) );
    if( line == "quit" ) {
        break;
    }
}
// As a phone that is turned off: the app's process ends with the phone, whatever threads it still has.
phone.Dispose();
Environment.Exit( 0 );
