System.Console.WriteLine("GameServer stand-in: not written yet");
