namespace DaldaLia.HelpServices
{
    /// <summary>
    /// Interface for the help services that should be implemented for each help format that should be supported.
    /// </summary>
    public interface IHelpService
    {
        /// <summary>
        /// Shows the help topic, with the topic ID.
        /// </summary>
        /// <param name="topicId">The topic ID.</param>
        void ShowHelpTopic(long topicId);

        /// <summary>
        /// Shows the help index.
        /// </summary>
        void ShowHelpIndex();
    }
}
