using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Media3D;
using System.Windows.Shapes;

namespace AlarmCenter.GWWpfCustomControlLibrary
{
    /// <summary>
    /// Animates from a picture of the previous child to one of the next: Setup builds the visuals
    /// and hands them to Owner, PrepareStoryboard returns the animation for Rotation over Duration,
    /// and Cleanup drops what Setup made once the owner has finished.
    /// </summary>
    internal abstract class Transition
    {
        public TransitionInterface Owner { get; set; }

        /// <summary>
        /// The way the previous child leaves and the next one comes in.
        /// </summary>
        public Direction Rotation { get; set; }

        public TimeSpan Duration { get; set; }

        public abstract void Setup(Brush prevBrush, Brush nextBrush);

        public abstract Storyboard PrepareStoryboard();

        public abstract void Cleanup();
    }

    /// <summary>
    /// Turns a box whose front shows the previous child and whose face on the side of
    /// Rotation's origin shows the next, until that face is in front.
    /// </summary>
    internal abstract class TurnTransition : Transition
    {
        private readonly double turnAngle;
        private readonly bool hasDepth;
        private AxisAngleRotation3D turn;
        private double turnTo;

        /// <summary>
        /// turnAngle is how far the box turns; hasDepth makes the box as deep as the face is wide
        /// (or high) in the turning direction, otherwise it is a flat card.
        /// </summary>
        protected TurnTransition(double turnAngle, bool hasDepth)
        {
            this.turnAngle = turnAngle;
            this.hasDepth = hasDepth;
        }

        public override void Setup(Brush prevBrush, Brush nextBrush)
        {
            double width = Owner.ChildContainer.ActualWidth;
            double height = Owner.ChildContainer.ActualHeight;
            bool isHorizontal = Rotation == Direction.LeftToRight || Rotation == Direction.RightToLeft;
            double sign = Rotation == Direction.LeftToRight || Rotation == Direction.TopToBottom ? 1 : -1;
            Vector3D axis = isHorizontal ? new Vector3D(0, 1, 0) : new Vector3D(1, 0, 0);
            double depth = hasDepth ? (isHorizontal ? width : height) : 0;

            // The next face is the front face turned back by the angle the box will turn.
            GeometryModel3D nextFace = CreateFace(width, height, depth, nextBrush);
            nextFace.Transform = new RotateTransform3D(new AxisAngleRotation3D(axis, -sign * turnAngle));
            Model3DGroup box = new Model3DGroup();
            box.Children.Add(new AmbientLight(Colors.White));
            box.Children.Add(CreateFace(width, height, depth, prevBrush));
            box.Children.Add(nextFace);
            turn = new AxisAngleRotation3D(axis, 0);
            box.Transform = new RotateTransform3D(turn);

            // A 45 degree camera at this distance fills the view with the front face.
            double fieldOfView = 45;
            double distance = width / 2 / Math.Tan(fieldOfView / 360 * Math.PI);
            Viewport3D viewport = new Viewport3D();
            viewport.Camera = new PerspectiveCamera(new Point3D(0, 0, depth / 2 + distance), new Vector3D(0, 0, -1), new Vector3D(0, 1, 0), fieldOfView);
            viewport.Children.Add(new ModelVisual3D { Content = box });
            Owner.AddTransitionElement(viewport);
            turnTo = sign * turnAngle;
        }

        public override Storyboard PrepareStoryboard()
        {
            DoubleAnimation animation = new DoubleAnimation(0, turnTo, new Duration(Duration));
            Storyboard.SetTarget(animation, turn);
            Storyboard.SetTargetProperty(animation, new PropertyPath(AxisAngleRotation3D.AngleProperty));
            Storyboard storyboard = new Storyboard();
            storyboard.Children.Add(animation);
            return storyboard;
        }

        public override void Cleanup()
        {
            turn = null;
        }

        /// <summary>
        /// A width by height face centred on the axis, depth / 2 in front of it, facing the camera.
        /// </summary>
        private static GeometryModel3D CreateFace(double width, double height, double depth, Brush brush)
        {
            MeshGeometry3D mesh = new MeshGeometry3D();
            mesh.Positions.Add(new Point3D(-width / 2, -height / 2, depth / 2));
            mesh.Positions.Add(new Point3D(width / 2, -height / 2, depth / 2));
            mesh.Positions.Add(new Point3D(width / 2, height / 2, depth / 2));
            mesh.Positions.Add(new Point3D(-width / 2, height / 2, depth / 2));
            mesh.TextureCoordinates.Add(new Point(0, 1));
            mesh.TextureCoordinates.Add(new Point(1, 1));
            mesh.TextureCoordinates.Add(new Point(1, 0));
            mesh.TextureCoordinates.Add(new Point(0, 0));
            mesh.TriangleIndices = new Int32Collection(new int[] { 0, 1, 2, 0, 2, 3 });
            return new GeometryModel3D(mesh, new DiffuseMaterial(brush));
        }
    }

    /// <summary>
    /// Turns a two-faced box a quarter turn.
    /// </summary>
    internal class CubeTransition : TurnTransition
    {
        public CubeTransition()
            : base(90, true)
        {
        }
    }

    /// <summary>
    /// Turns a card over from its front to its back.
    /// </summary>
    internal class FlipTransition : TurnTransition
    {
        public FlipTransition()
            : base(180, false)
        {
        }
    }

    /// <summary>
    /// Pushes the next child in as the previous one leaves in the direction of Rotation.
    /// </summary>
    internal class SlideTransition : Transition
    {
        private Rectangle prevRectangle;
        private Rectangle nextRectangle;

        public override void Setup(Brush prevBrush, Brush nextBrush)
        {
            Grid clip = new Grid();
            clip.ClipToBounds = true;
            prevRectangle = new Rectangle { Fill = prevBrush, RenderTransform = new TranslateTransform() };
            nextRectangle = new Rectangle { Fill = nextBrush, RenderTransform = new TranslateTransform() };
            clip.Children.Add(prevRectangle);
            clip.Children.Add(nextRectangle);
            Owner.AddTransitionElement(clip);
        }

        public override Storyboard PrepareStoryboard()
        {
            bool isHorizontal = Rotation == Direction.LeftToRight || Rotation == Direction.RightToLeft;
            double length = isHorizontal ? Owner.ChildContainer.ActualWidth : Owner.ChildContainer.ActualHeight;
            // The previous child moves out by one length in the direction; the next follows it
            // in from one length behind.
            double distance = Rotation == Direction.LeftToRight || Rotation == Direction.TopToBottom ? length : -length;
            PropertyPath path = new PropertyPath(isHorizontal ? "RenderTransform.(TranslateTransform.X)" : "RenderTransform.(TranslateTransform.Y)");
            Storyboard storyboard = new Storyboard();
            storyboard.Children.Add(CreateMove(prevRectangle, path, 0, distance));
            storyboard.Children.Add(CreateMove(nextRectangle, path, -distance, 0));
            return storyboard;
        }

        public override void Cleanup()
        {
            prevRectangle = null;
            nextRectangle = null;
        }

        private DoubleAnimation CreateMove(Rectangle rectangle, PropertyPath path, double from, double to)
        {
            DoubleAnimation animation = new DoubleAnimation(from, to, new Duration(Duration));
            Storyboard.SetTarget(animation, rectangle);
            Storyboard.SetTargetProperty(animation, path);
            return animation;
        }
    }
}
