namespace BackItUp.Infrastructure.Interface
{
    /// <summary>
    /// What a view reports to guide tracking.
    /// </summary>
    public interface IEllemexGuideTracking
    {
        /// <summary>Operation, first level.</summary>
        int ContextOperationLevelOne { get; }

        /// <summary>Operation, second level.</summary>
        int ContextOperationLevelTwo { get; }

        /// <summary>Operation, third level.</summary>
        int ContextOperationLevelThree { get; }

        /// <summary>Operation, fourth level.</summary>
        int ContextOperationLevelFour { get; }

        /// <summary>The screen.</summary>
        int ContextScreen { get; }

        /// <summary>The error code, 0 for none.</summary>
        int ContextError { get; }

        /// <summary>Extra message.</summary>
        string ExtraMessage { get; }

        /// <summary>Error message.</summary>
        string ErrorMessage { get; }
    }
}
