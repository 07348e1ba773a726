namespace BackItUp.Infrastructure.Models
{
    /// <summary>
    /// One guide-tracking record: four operation levels, the screen, the error code and two messages.
    /// </summary>
    public class NeroGuideTracking
    {
        /// <summary>
        /// Holds the given values.
        /// </summary>
        public NeroGuideTracking(int operationLevelOne, int operationLevelTwo, int operationLevelThree, int operationLevelFour,
            int screen, int error, string extraMessage, string errorMessage)
        {
            this.OperationLevelOne = operationLevelOne;
            this.OperationLevelTwo = operationLevelTwo;
            this.OperationLevelThree = operationLevelThree;
            this.OperationLevelFour = operationLevelFour;
            this.Screen = screen;
            this.Error = error;
            this.ExtraMessage = extraMessage;
            this.ErrorMessage = errorMessage;
        }

        /// <summary>Operation, first level.</summary>
        public int OperationLevelOne { get; private set; }

        /// <summary>Operation, second level.</summary>
        public int OperationLevelTwo { get; private set; }

        /// <summary>Operation, third level.</summary>
        public int OperationLevelThree { get; private set; }

        /// <summary>Operation, fourth level.</summary>
        public int OperationLevelFour { get; private set; }

        /// <summary>The screen.</summary>
        public int Screen { get; private set; }

        /// <summary>The error code, 0 for none.</summary>
        public int Error { get; private set; }

        /// <summary>Extra message.</summary>
        public string ExtraMessage { get; private set; }

        /// <summary>Error message.</summary>
        public string ErrorMessage { get; private set; }
    }
}
