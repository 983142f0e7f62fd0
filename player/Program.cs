System.Console.WriteLine("Player: not written yet");
