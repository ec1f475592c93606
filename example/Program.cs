// The host's part: loads scene "Main" and runs the player loop on the commands typed on standard input.
CommandRunner runner = new CommandRunner(System.Console.Out);
runner.start();
runner.runAll(System.Console.In);
