// KomTheme browser helpers. As a module: the submenu animation that MenuItemRenderer imports.
// Loaded once by the host's page: the viewport globals that DualSidebarLayout calls.

const menuItems = new Map();
const animationMs = 200;

/** Registers a group's submenu element under its parent group, so the parent follows its changes. */
export function registerMenuItem(menuId, element, level, parentMenuId) {
    menuItems.set(menuId, { element, level, parentMenuId });
}

/** Shows a submenu open at once, without animation. */
export function setSubmenuExpanded(menuId, element) {
    element.style.height = '';
    releaseParents(menuId);
}

/** Animates a submenu's height open or closed; the CSS class then holds the end state. */
export function toggleSubmenu(menuId, element, expanded) {
    element.style.height = element.scrollHeight + 'px';
    if (!expanded) {
        // Read the height so the browser starts from it before going to 0.
        void element.offsetHeight;
        element.style.height = '0px';
    }
    releaseParents(menuId);
    setTimeout(() => { element.style.height = ''; }, animationMs);
}

export function unregisterMenuItem(menuId) {
    menuItems.delete(menuId);
}

/** Frees every ancestor's height, so an open parent grows or shrinks with the child. */
function releaseParents(menuId) {
    let parent = menuItems.get(menuItems.get(menuId)?.parentMenuId);
    while (parent) {
        parent.element.style.height = '';
        parent = menuItems.get(parent.parentMenuId);
    }
}

const viewportListeners = new Map();

/** Returns whether the viewport is below the breakpoint, and reports each flip to dotNetRef. */
window.KomThemeViewportInit = (dotNetRef, breakpointPx, listenerId) => {
    const query = window.matchMedia(`(max-width: ${breakpointPx - 0.02}px)`);
    const listener = e => dotNetRef.invokeMethodAsync('OnViewportBreakpointChanged', e.matches);
    query.addEventListener('change', listener);
    viewportListeners.set(listenerId, () => query.removeEventListener('change', listener));
    return query.matches;
};

window.KomThemeViewportDispose = listenerId => {
    viewportListeners.get(listenerId)?.();
    viewportListeners.delete(listenerId);
};
