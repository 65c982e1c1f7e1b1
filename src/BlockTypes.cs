using System;
using System.Collections.Generic;

using System.Xml.Serialization;
using System.IO;

namespace Arkanoid
{
    public class BlockTypes : List<BlockType>
    {
        [XmlIgnore()] // Don't put this in the xml serialization data file. The filename will be the name of the file
        public static string defaultfilename = "blockTypes.xml";
        /// <summary>
        /// This is static, so every BlockTypes instance shares one filename, and each load or save
        /// by name changes it for all of them.
        /// </summary>
        private static string filename = defaultfilename;

        [XmlIgnore()] // Don't put this in the xml serialization data file. The filename will be the name of the file
        public string Filename { get { return filename; } }


        #region Constructors
        /// <summary>
        /// XmlSerializer needs this parameterless constructor to create the collection while
        /// deserializing.
        /// </summary>
        public BlockTypes() : base() { }

        // Create by loading from the filename in the constructor
        public BlockTypes(string SerializeFromFile)
        {
            // The static filename is set before loading, so later calls to the parameterless
            // SaveToFile write back to this same file.
            filename = SerializeFromFile;
            BlockTypes newClass = LoadFromFile(filename);
            foreach (BlockType bt in newClass) {
                this.Add(bt);
            }
        }
        #endregion

        public class BlockTypesException : ApplicationException
        {
            public BlockTypesException(string str) : base(str) { }
        }

        #region Loading and saving

        public void SaveToFile(string blockTypeFilename)
        {
            filename = blockTypeFilename;
            SaveToFile();
        }

        public void SaveToFile()
        {
            try {
                XmlSerializer xs = new XmlSerializer(typeof(BlockTypes));
                // The path is always BlockTypesBasePath plus the bare filename, so callers pass a
                // name and not a full path.
                using (TextWriter writer = Crypter.GetEncryptingTextWriter(Globals.BlockTypesBasePath + filename, true))
                    xs.Serialize(writer, this);
            }
            catch (System.Exception e)
            {
                throw new BlockTypesException("Error in Arkanoid.Blocktypes.SaveToFile \n" + e.Message);
            }
        }

        public static BlockTypes LoadFromFile(string blockTypeFilename)
        {
            filename = blockTypeFilename;
            return LoadFromFile();
        }

        public static BlockTypes LoadFromFile()
        {
            try
            {
                XmlSerializer xs = new XmlSerializer(typeof(BlockTypes));
                BlockTypes newClass;
                using (TextReader reader = Crypter.GetDecryptingTextReader(Globals.BlockTypesBasePath + filename, true))
                    newClass = (BlockTypes)xs.Deserialize(reader);
                return newClass;
            }
            catch (System.IO.FileNotFoundException)
            {
                // File not found, return an empty block types collection including one default block
                BlockTypes newClass = new BlockTypes();
                // The catch creates one default block and writes it to disk, so the next load
                // finds a file. If that save fails, a BlockTypesException leaves this catch.
                newClass.Add(new BlockType());
                newClass.SaveToFile();
                return newClass;
            }
            catch (System.Exception e)
            {
                // Only the message of the original exception is kept.
                throw new BlockTypesException("Error in Arkanoid.Blocktypes.LoadFromFile \n" + e.Message);
            }
        }

        #endregion
    }
}
