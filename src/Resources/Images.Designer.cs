namespace Cad.PlugIns.SurfaceEditor.Resources
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0"), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Images
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Images()
        {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if ((resourceMan == null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Cad.PlugIns.SurfaceEditor.Resources.Images", typeof(Images).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        internal static System.Drawing.Bitmap imgEditElement
        {
            get
            {
                object obj = ResourceManager.GetObject("imgEditElement", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap imgElement2D32
        {
            get
            {
                object obj = ResourceManager.GetObject("imgElement2D32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap imgFacade32
        {
            get
            {
                object obj = ResourceManager.GetObject("imgFacade32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap imgFacadeFront32
        {
            get
            {
                object obj = ResourceManager.GetObject("imgFacadeFront32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap imgFrontTool16
        {
            get
            {
                object obj = ResourceManager.GetObject("imgFrontTool16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap imgGrid16
        {
            get
            {
                object obj = ResourceManager.GetObject("imgGrid16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap imgSelectAreaHow1
        {
            get
            {
                object obj = ResourceManager.GetObject("imgSelectAreaHow1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap imgSelectAreaHow2
        {
            get
            {
                object obj = ResourceManager.GetObject("imgSelectAreaHow2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap imgSelectAreaHow3
        {
            get
            {
                object obj = ResourceManager.GetObject("imgSelectAreaHow3", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap imgSelectAreaHow4
        {
            get
            {
                object obj = ResourceManager.GetObject("imgSelectAreaHow4", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap imgSelectionTool
        {
            get
            {
                object obj = ResourceManager.GetObject("imgSelectionTool", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap imgSurface32
        {
            get
            {
                object obj = ResourceManager.GetObject("imgSurface32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap imgSurfaceEditor
        {
            get
            {
                object obj = ResourceManager.GetObject("imgSurfaceEditor", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
    }
}
