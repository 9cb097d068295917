// Stand-in for PowerPoint (ProgId PowerPoint.Application), a whole host program that is not rebuilt: it keeps the
// presentations, slides and pictures it is given and prints each slide and picture as it is added.
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.IO;
using System.Runtime.InteropServices;

namespace Host
{
    [ProgId("PowerPoint.Application")]
    public class PowerPointApplication
    {
        public bool Visible { get; set; }
        public List<Presentation> Presentations { get; } = new PresentationList();
        public DocumentWindow ActiveWindow { get; } = new DocumentWindow();
    }

    public class DocumentWindow
    {
        /// <summary>
        /// Activate has an empty body here; in PowerPoint it brings the window to the front.
        /// </summary>
        public void Activate() { }
    }

    public class PresentationList : List<Presentation>
    {
        public Presentation Add()
        {
            var presentation = new Presentation { Name = "Presentation" + (Count + 1) };
            Add(presentation);
            Console.WriteLine("[PowerPoint] " + presentation.Name + " opened");
            return presentation;
        }
    }

    /// <summary>Answers presentation.Slides (the list) and presentation.Slides(n) (slide n, from 1).</summary>
    public class Presentation : DynamicObject
    {
        internal readonly SlideList SlideList = new SlideList();
        public string Name { get; set; }

        public override bool TryGetMember(GetMemberBinder binder, out object result)
        {
            result = SlideList;
            return binder.Name == "Slides";
        }

        public override bool TryInvokeMember(InvokeMemberBinder binder, object[] args, out object result)
        {
            result = binder.Name == "Slides" ? SlideList[(int)args[0] - 1] : null;
            return result != null;
        }
    }

    public class SlideList : List<Slide>
    {
        public Slide Add(int index, int layout)
        {
            var slide = new Slide { Layout = layout };
            Insert(index - 1, slide);
            Console.WriteLine("[PowerPoint] slide " + index + " added, layout " + layout);
            return slide;
        }
    }

    public class Slide
    {
        public int Layout { get; set; }
        public Shapes Shapes { get; } = new Shapes();
    }

    public class Shapes : List<string>
    {
        /// <summary>
        /// linkToFile and saveWithDocument are ignored, and a description string is returned where
        /// PowerPoint returns the new Shape.
        /// </summary>
        public string AddPicture(string fileName, bool linkToFile, bool saveWithDocument, float left, float top, float width, float height)
        {
            if (!File.Exists(fileName))
                throw new FileNotFoundException("PowerPoint can't find the picture " + fileName, fileName);
            string picture = Path.GetFileName(fileName) + " at " + left + "," + top + ", " + width + " by " + height;
            Add(picture);
            Console.WriteLine("[PowerPoint]   picture " + picture);
            return picture;
        }
    }
}
