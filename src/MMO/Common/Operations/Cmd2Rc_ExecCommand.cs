/*
 * Operation bound to EType.Cmd2Rc_ExecCommand: a command string goes in, and a correctness flag
 * and text come out.
 */
namespace MMO.Common.Operations {
	public class Cmd2Rc_ExecCommand : BaseOperation
	{
		public override EType OpType
		{
			get
			{
				return EType.Cmd2Rc_ExecCommand;
			}
		}

		public class Request : OperationData
		{
			public string m_command;
		}

		public class Response : OperationData
		{
			public bool m_bIsCorrect;
			public string m_text;
		}
	}
}
