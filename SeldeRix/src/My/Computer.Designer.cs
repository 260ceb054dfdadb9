namespace SeldeRix.My
{
    using System.CodeDom.Compiler;
    using System.ComponentModel.Design;
    using System.Runtime.CompilerServices;

    using Microsoft.VisualBasic;
    using Microsoft.VisualBasic.Devices;
using System.Windows.Forms;
    [CompilerGenerated, GeneratedCode("MyTemplate", "11.0.0.0")]
    public static class Computer
    {
        [HelpKeyword("My.Computer.Audio")]
        public static readonly Audio Audio = new Audio();

        [HelpKeyword("My.Computer.Clock")]
        public static readonly Clock Clock = new Clock();

        [HelpKeyword("My.Computer.Info")]
        public static readonly ComputerInfo Info = new ComputerInfo();

        [HelpKeyword("My.Computer.Keyboard")]
        public static readonly Keyboard Keyboard = new Keyboard();

        [HelpKeyword("My.Computer.Mouse")]
        public static readonly Mouse Mouse = new Mouse();

        [HelpKeyword("My.Computer.Name")]
        public static readonly string Name = new ServerComputer().Name;

        [HelpKeyword("My.Computer.Network")]
        public static readonly Network Network = new Network();

        [HelpKeyword("My.Computer.Ports")]
        public static readonly Ports Ports = new Ports();

        [HelpKeyword("My.Computer.Screen")]
        public static readonly Screen Screen = Screen.PrimaryScreen;
    }
}
