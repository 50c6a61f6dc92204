/*
 * Carries the settings for one render input as get/set properties over private fields: input and
 * output paths, a page count, a PC token flag, and merge name, extension and switches. No setter
 * validates its value, so an unset string reads as empty and an unset flag as false, but a caller
 * can still assign null.
 */
namespace FENNOLIN.RenderAgent
{	
    internal class RenderInputFile
    {
        public string        InputPath           {   get { return _inputPath;        }  set { _inputPath = value;}   }
        public string        OutputPath          {   get { return _outputPath;       }  set { _outputPath = value;}  }
        public int           PageCount           {   get { return _pageCount;        }  set { _pageCount = value;}  }
        public bool          HasPCToken          {   get { return _hasPCToken;       }  set { _hasPCToken = value;}  }
        /// <summary>
        /// MergeFileName and MergeFileExt are backed by _fileName and _fileExt, whose names drop
        /// the Merge prefix.
        /// </summary>
        public string        MergeFileName       {   get { return _fileName;         }  set { _fileName=value;}      }
        public string        MergeFileExt        {   get { return _fileExt;          }  set { _fileExt=value;}       }
        public bool          IsMerge             {   get { return _isMerge;          }  set { _isMerge = value;}     }
        public bool          Remove1stPage       {   get { return _remove1stPage;    }  set { _remove1stPage = value;}  }
        
        private string               _inputPath = string.Empty;
        private string               _outputPath = string.Empty;

        private bool                 _hasPCToken = false;
        /// <summary>
        /// The page count stays zero until a caller sets it.
        /// </summary>
        private int                  _pageCount = 0;

        private string              _fileName = string.Empty;
        private string              _fileExt = string.Empty;
        private bool                _isMerge = false;
        private bool                _remove1stPage = false;
    }
}
