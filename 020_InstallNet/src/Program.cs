namespace InstallNet
{
    class Program
    {
        /// <summary>
        /// InstallNet.exe {ProgramName} {InstallType}
        /// </summary>
        public static int Main(string[] args)
        {
            // The exit code is either the native result or a negative ErrorType value.
            return Worker.Run(args);
        }
        
    }
}
