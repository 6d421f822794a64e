namespace RensaZa.PMS.Plugs {
    /// <summary>
    /// A form that plugs into a main form; MainForm keeps a list of them.
    /// </summary>
    public interface IFormPlug {
    }
}
