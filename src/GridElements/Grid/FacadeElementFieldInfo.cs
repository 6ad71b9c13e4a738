/*
 * Holds the data of one field of a facade grid element: its text data, position index, marking,
 * peak power, an optional element article and two images. The copy constructor, the serialization
 * constructor and GetObjectData move the same five values (text, index, marking, power, article).
 * The images are never copied or serialized, so they are null on any copied or deserialized
 * instance until they are assigned again.
 */
using System;
using System.Drawing;
using System.Runtime.Serialization;
using Cad.CyGUI.Drawing;
using Cad.PlugIns.SurfaceEditor.GridElements.PartsList;

namespace Cad.PlugIns.SurfaceEditor.GridElements.Grid
{
    /// <summary>
    /// class for the Elementfieldinfo
    /// </summary>
    [Serializable]
    public class FacadeElementFieldInfo : ISerializable
    {
        #region fields

        /// <summary>
        /// The constructors always create their own TextData, and the copy constructor copies the
        /// source's values into it, so a copy does not share this object with its source.
        /// </summary>
        private TextData _textData;

        private int _fieldIndex;

        /// <summary>
        /// This field is set only in the constructors. A copy made from a null source leaves it
        /// null.
        /// </summary>
        private readonly string _fieldMarking;

        private Image _fieldImage;

        private Image _fieldBackground;

        private double _peakPower;

        private FacadeElementArticle _elementArticle;

        #endregion, fields

        #region constructors

        /// <summary>
        /// Constructor
        /// </summary>
        internal FacadeElementFieldInfo(string fieldMarking)
        {
            _fieldMarking = fieldMarking;
            _textData = new TextData();
        }

        /// <summary>
        /// copy constructor
        /// </summary>
        public FacadeElementFieldInfo(FacadeElementFieldInfo source)
        {
            _textData = new TextData();
            // A null source gives a blank field: empty text data, index 0, power 0, and a null
            // marking and article.
            if (source == null)
            {
                return;
            }
            source._textData?.CopyValuesTo(_textData);
            _fieldIndex = source._fieldIndex;
            _fieldMarking = source._fieldMarking;
            _peakPower = source._peakPower;
            _elementArticle = source._elementArticle;
            // When the source has an article, the copy gets its own clone of it, so editing one
            // field's article does not change the other's.
            if (source._elementArticle != null)
            {
                _elementArticle = (FacadeElementArticle)source._elementArticle.Clone();
            }
        }
        /// <summary>
        /// serialization constructor
        /// </summary>
        protected FacadeElementFieldInfo(SerializationInfo info, StreamingContext context)
        {
            _textData = (TextData)info.GetValue("textData", typeof(TextData));
            _fieldIndex = info.GetInt32("fieldIndex");
            _fieldMarking = info.GetString("fieldMarking");
            _peakPower = info.GetDouble("peakPower");
            // GetValue throws SerializationException when the stream has no "elementArticle"
            // entry. In that case the article stays null instead of the whole load failing.
            try
            {
                _elementArticle = (FacadeElementArticle)info.GetValue("elementArticle", typeof(FacadeElementArticle));
            }
            catch (SerializationException)
            {
                // written before the element article was saved
            }
        }

        #endregion, constructors

        #region properties

        internal int FieldIndex
        {
            get
            {
                return _fieldIndex;
            }
            set
            {
                _fieldIndex = value;
            }
        }

        internal string FieldMarking
        {
            get
            {
                return _fieldMarking;
            }
        }

        internal TextData TextData
        {
            get
            {
                return _textData;
            }
        }

        internal Image PrimaryImage
        {
            get
            {
                return _fieldImage;
            }
            set
            {
                // The image held before is disposed before the new one is stored. Callers must
                // therefore not use an image after it has been replaced here.
                if (_fieldImage != null)
                {
                    _fieldImage.Dispose();
                    _fieldImage = null;
                }
                _fieldImage = value;
            }
        }

        internal Image SecondaryImage
        {
            get
            {
                return _fieldBackground;
            }
            // Unlike PrimaryImage, the setter does not dispose the background it replaces.
            set
            {
                _fieldBackground = value;
            }
        }

        /// <summary>
        /// gets/sets the peakPower of this facae field
        /// </summary>
        public double PeakPower
        {
            get
            {
                return _peakPower;
            }
            set
            {
                _peakPower = value;
            }
        }

        /// <summary>
        /// gets/sets the element article
        /// </summary>
        internal FacadeElementArticle ElementArticle
        {
            get
            {
                return _elementArticle;
            }
            set
            {
                _elementArticle = value;
            }
        }
        #endregion, properties

        #region serialization

        /// <summary>
        /// will be called if this <see cref="FacadeElementFieldInfo"/> item is serialized.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // These keys must match the names read in the serialization constructor. Neither image
            // is written.
            info.AddValue("textData", _textData);
            info.AddValue("fieldIndex", _fieldIndex);
            info.AddValue("fieldMarking", _fieldMarking);
            info.AddValue("peakPower", _peakPower);
            info.AddValue("elementArticle", _elementArticle);
        }
        #endregion, serialization
    }
}
