namespace prtPHCommandCreator
{
    /// <summary>
    /// Marks the classes that can be the PARA of a JSON message.
    /// </summary>
    public interface IParameter
    {
    }
}
