// The host program: starts the game and reads the player's commands from standard input.
using System;

runner.start();
runner.run(Console.In, Console.Out);
