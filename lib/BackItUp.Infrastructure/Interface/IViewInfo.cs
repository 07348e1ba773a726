namespace BackItUp.Infrastructure.Interface
{
    /// <summary>
    /// Name and description of a view.
    /// </summary>
    public interface IViewInfo
    {
        /// <summary>The view's name.</summary>
        string ViewName { get; }

        /// <summary>The view's description (name as spelt by the callers).</summary>
        string ViewDescripton { get; }
    }
}
