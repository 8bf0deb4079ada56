/*
 * Holds the live connection to the measurement application and walks its active program one
 * command at a time. ConnectToApplication must succeed before ConnectToActivePartProgram, which
 * fills m_Part and then m_Commands; WritePartData and the command walk rely on both.
 * MoveToNextCommand works as a cursor: the first call fetches item 1, and later calls step through
 * the looped instances of the current command by index up to its Count before asking the command
 * to advance with Next. WriteCommandDataToFile writes whichever command the cursor holds at that
 * moment.
 */
using System;
using System.Linq;
using System.Diagnostics;


namespace DataPageStats
{
    class PCDMISAutomation : InvokeHelper
    {
        private object m_App;
        private object m_Part;
        private object m_Commands;
        private object m_CurrentCommand;

        /// <summary>
        /// One-based position within the current command's looped instances, checked against
        /// m_nCommandCount.
        /// </summary>
        private int m_nCurrentCommandIndex = 1;
        private int m_nCommandCount = 1;
        /// <summary>
        /// Routes the first MoveToNextCommand call to FindFirstCommand, which clears the flag so
        /// that path runs only once.
        /// </summary>
        private bool m_isFirstCommand = true;

        private Process _p;
        private int _retCode;

        public bool ConnectToApplication()
        {
            Console.WriteLine("Attempting Connection with PC-DMIS");

            try
            {
                Type ProgType;
                // If the ProgID cannot be resolved or the instance cannot be created, the failure
                // lands in the catch and the method returns false.
                ProgType = Type.GetTypeFromProgID("PCDLRN.Application");
                m_App = Activator.CreateInstance(ProgType);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                return false;
            }

            Console.WriteLine("Succesfully Connected to PC-DMIS");
            return true;
        }

        public bool ConnectToActivePartProgram()
        {
            // Short-circuit order matters here, because Commands is read only after the part
            // program was obtained.
            if (TryPartConnection() && TryCommandsConnection())
            {
                return true;
            }

            return false;
        }

        private bool TryCommandsConnection()
        {
            m_Commands = GetProperty(m_Part, "Commands");
            if (m_Commands == null)
            {
                Console.WriteLine("Error:  Unable to get Commands object from active part program.");
                return false;
            }
            return true;
        }

        private bool TryPartConnection()
        {
            Console.WriteLine("Getting Active Part Program");
            m_Part = GetProperty(m_App, "ActivePartProgram");

            if (m_Part == null)
            {
                Console.WriteLine("Error:  Unable to connect to active Part program.  Is PC-DMIS Open with an active part program?");
                return false;
            }
            return true;
        }

        public void WritePartData(XMLDataBaseFile DBFile)
        {
            // Writes out the part name, revision number and serial number of the
            // active part program.
            
            DBFile.WriteStartElement("PartData");
            string PartName = GetProperty(m_Part, "PartName").ToString();
            Console.WriteLine("Writing out Part Name:  " + PartName);
            DBFile.WriteAttributeString("PartName", PartName );

            string RevisionNumber = GetProperty(m_Part, "RevisionNumber").ToString();
            Console.WriteLine("Writing out Revision Number:  " + RevisionNumber);
            DBFile.WriteAttributeString("RevisionNumber", RevisionNumber);

            string SerialNumber = GetProperty(m_Part, "SerialNumber").ToString();
            Console.WriteLine("Writing out Serial Number:  " + SerialNumber);
            DBFile.WriteAttributeString("SerialNumber", SerialNumber);
            DBFile.WriteEndElement();
        }

        public void WriteCommandDataToFile(XMLDataBaseFile DBFile)
        {
            // The Type property is unboxed to int, so a value of any other type throws.
            Int32 CommandType = (int)GetProperty(m_CurrentCommand, "Type");
            // The factory receives the loop position so that looped instances can be told apart; a
            // null result skips the command without writing anything.
            StatCommand statcommand = StatCommand.CreateStatCommand(this, m_CurrentCommand, CommandType, m_nCurrentCommandIndex, m_nCommandCount );
            if (statcommand != null)
            {
                Console.WriteLine("Writing Data for Command Type:  " + CommandType.ToString());

                statcommand.WriteCommand(m_CurrentCommand, DBFile );
            }

        }


        public bool MoveToNextCommand()
        {
            // Find out if the current command is looped or not, get the first
            // command if we haven't done the first command yet.
            if (m_isFirstCommand)
            {
                return FindFirstCommand();
            }

            return FindNextCommand();
        }

        public void InsertionPointAfter(object Command)
        {
            CallMethod(m_Commands, "InsertionPointAfter", Command);
        }

        private bool FindNextCommand()
        {
            if (CheckForLoopedCommand())
                return true;

            return CheckForNextCommand();
        }

        private bool CheckForNextCommand()
        {
            Console.WriteLine("Getting Next Command"); 
            // Next reports whether a further command exists, and the same m_CurrentCommand is then
            // read for the new Count, so it serves as the cursor.
            bool headerPresent = (bool)CallMethod(m_CurrentCommand, "Next");
            if (headerPresent)
            {
                // A new command restarts the loop position at 1 and takes its own instance count.
                m_nCurrentCommandIndex = 1;
                m_nCommandCount = (Int32)GetProperty(m_CurrentCommand, "Count");
                Console.WriteLine("Obtained Next Command with Command Count of " + m_nCommandCount.ToString()  );
            }

            return headerPresent;
        }


        private bool CheckForLoopedCommand()
        {
            // Example: with a Count of 3, the calls after the first visit indexes 2 and 3 through
            // Item; the following call reaches 4, fails the test and falls through to Next.
            m_nCurrentCommandIndex++;
            if (m_nCurrentCommandIndex <= m_nCommandCount)
            {
                object LoopedCommand = CallMethod(m_CurrentCommand, "Item", m_nCurrentCommandIndex);
                Console.WriteLine("Attempting to get looped instance" + m_nCurrentCommandIndex.ToString());
                if (LoopedCommand != null)
                {
                    // Later Item and Next calls are made on this looped instance.
                    m_CurrentCommand = LoopedCommand;
                    return true;
                } 
            }

            return false;
        }


        private bool FindFirstCommand()
        {
            m_isFirstCommand = false;
            m_CurrentCommand = CallMethod(m_Commands, "Item", 1);
            // Sets the program's insertion point to just after the first command.
            InsertionPointAfter(m_CurrentCommand);
            m_nCurrentCommandIndex = 1;
            if (m_CurrentCommand != null)
            {
                m_nCommandCount = (Int32)GetProperty(m_CurrentCommand, "Count");
                Console.WriteLine("Successfully obtained first command");
                return true;
            }
            return false;
        }
    }
}
